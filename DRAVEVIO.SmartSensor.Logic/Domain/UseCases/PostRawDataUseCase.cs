/*
 * Sends a raw-data request and reports the outcome to an optional callback. On success the
 * callback runs first, and if the handler's boolean result is false, the request is also stored in
 * RawDataRequestRepository. Failures hand only the error's message to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class PostRawDataUseCase : IUseCase<PostRawDataUseCase.Parameter, PostRawDataUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly RawDataRequestRepository _rawDataRequestRepository;

        public PostRawDataUseCase(IApiInvoker apiInvoker, RawDataRequestRepository rawDataRequestRepository)
        {
            _apiInvoker = apiInvoker;
            _rawDataRequestRepository = rawDataRequestRepository;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            // PostRawData takes the request object itself, and the same instance is stored on the
            // false branch.
            await _apiInvoker.InvokeAsync(TimeBasedAnalyticsApi.PostRawData(parameter.RawDataRequest).OnSuccess(async (response) =>
            {
                callback?.OnPostRawDataSuccess();
                
                // The callback has already reported success by now, so a false result is visible
                // to the caller only through the stored request.
                if (!response)
                    await _rawDataRequestRepository.PutAsync(parameter.RawDataRequest);
            }).OnFailure(error =>
            {
                callback?.OnPostRawDataFail(error.Message);
            }));
        }

        public void Stop()
        {

        }

        public interface ICallback
        {
            void OnPostRawDataSuccess();
            void OnPostRawDataFail(string message);
        }

        public class Parameter
        {
            public TimeBasedKPIRequest RawDataRequest { get; set; }
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
