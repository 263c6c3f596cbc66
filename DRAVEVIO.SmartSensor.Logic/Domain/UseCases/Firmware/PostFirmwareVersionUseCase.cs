/*
 * Sends a sensor's firmware version to the backend, either through the asset it is attached to or,
 * when there is no asset, directly for the bare sensor. For an asset, a non-null response also
 * updates the in-memory asset and stores it in the local AssetRepository, so local data matches
 * what the backend accepted. The caller chooses the path by which of Asset and WithoutAsset it
 * sets.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    public class PostFirmwareVersionUseCase : IUseCase<PostFirmwareVersionUseCase.Parameter>
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public ISensorInformation WithoutAsset { get; set; }
            public string FirmwareVersion { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;
        private Parameter _parameter;

        public PostFirmwareVersionUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        /// <summary>
        /// Asset wins when both are set. When both are null, nothing is sent and the task simply
        /// completes.
        /// </summary>
        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;
            if (_parameter.Asset != null)
                await PostAssetFirmwareAsync();
            else if (_parameter.WithoutAsset != null)
                await PostSensorFimwareAsync();
        }

        private async Task PostAssetFirmwareAsync()
        {
            await _apiInvoker.InvokeAsync(AssetApi.UpdateAssetFirmwareVersion(_parameter.Asset, _parameter.FirmwareVersion)
                .OnSuccess(async response =>
                {
                    // A null response leaves the asset untouched and writes nothing locally.
                    if (response != null)
                    {
                        // Both the asset and its Sensor get the new version, so Asset.Sensor must
                        // be non-null. The response is kept as the asset's FirmwareUpdate state
                        // before the asset is saved.
                        _parameter.Asset.FirmwareVersion = _parameter.FirmwareVersion;
                        _parameter.Asset.Sensor.FirmwareVersion = _parameter.FirmwareVersion;
                        _parameter.Asset.FirmwareUpdate = response;

                        await _assetRepository.PutAsync(_parameter.Asset);
                    }
                }));
        }

        /// <summary>
        /// No success or failure handler is attached, so the backend response is not used and no
        /// local data changes.
        /// </summary>
        private async Task PostSensorFimwareAsync()
        {
            await _apiInvoker.InvokeAsync(SensorApi.PutSensorFirmware(_parameter.WithoutAsset.DeviceID, 
                (int)_parameter.WithoutAsset.SensorTypeKey.SensorType, _parameter.FirmwareVersion));
        }

        public void Stop() { }
    }
}
