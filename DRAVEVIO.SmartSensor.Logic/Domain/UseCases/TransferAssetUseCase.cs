/*
 * Moves an asset into another asset group on the server and mirrors the change locally.
 * ExecuteAsync keeps the parameter and the optional callback in fields, which TransferToGroupAsync
 * then reads. On success the asset's group ID is updated and saved before the callback is told,
 * while a failure passes the raw ApiError to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TransferAssetUseCase : IUseCase<TransferAssetUseCase.Parameter, TransferAssetUseCase.ICallback>
    {
        private readonly AssetRepository _assetRepository;
        private readonly IApiInvoker _apiInvoker;

        private Parameter _parameter;
        private ICallback _callback;

        public TransferAssetUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }
        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            await TransferToGroupAsync();
        }

        public void Stop()
        {

        }

        #region Private methods

        private async Task TransferToGroupAsync()
        {
            // The request object is kept so the success handler copies its AssetGroupID, the same
            // value sent to the server.
            var transfer = new AssetTransferToGroupRequest(_parameter.AssetGroupID);

            await _apiInvoker.InvokeAsync(AssetApi.TransferAssetToGroup(_parameter.Asset.AssetID, transfer)
                .OnSuccess(async (response) =>
            {
                _parameter.Asset.AssetGroupID = transfer.AssetGroupID;

                // The callback runs only after the local save, so OnTransferSucces follows the
                // stored update.
                await _assetRepository.PutAsync(_parameter.Asset);

                _callback?.OnTransferSucces();

            }).OnFailure(apiError => 
            {
                    // Unlike the other use cases, the whole ApiError goes to the callback, leaving
                    // the choice of message to the caller.
                    _callback?.OnTransferFail(apiError);

            }));
        }

        #endregion

        #region Nested classes

        public interface ICallback
        {
            void OnTransferSucces();
            void OnTransferFail(ApiError error);
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public int AssetGroupID { get; set; }
        }

        #endregion
    }
}
