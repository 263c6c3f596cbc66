/*
 * Saves the chosen measurement unit standard through the user profile API, using the injected
 * invoker. The outcome goes to an optional callback: success on a good response, or failure
 * carrying the API error.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class MeasurementUnitStandardUseCase : IUseCase<MeasurementUnitStandard, MeasurementUnitStandardUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnSaveUserProfileSuccess();
            void OnSaveUserProfileFail(ApiError apiError);
        }

        private readonly IApiInvoker _apiInvoker;

        public MeasurementUnitStandardUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
        }

        /// <summary>
        /// With a null callback the request is still sent, but its outcome is not reported. Nothing
        /// is written locally here.
        /// </summary>
        public async Task ExecuteAsync(MeasurementUnitStandard input, ICallback callback = null)
        {
            await _apiInvoker.InvokeAsync(
                UserProfileApi
                    .SetPreferredUnitStandard(input)
                    .OnSuccess((response) => { callback?.OnSaveUserProfileSuccess(); })
                    .OnFailure((apiError) => { callback?.OnSaveUserProfileFail(apiError); })
                );
        }

        /// <summary>
        /// Holds no running work, so there is nothing to stop.
        /// </summary>
        public void Stop()
        {
        }
    }
}
