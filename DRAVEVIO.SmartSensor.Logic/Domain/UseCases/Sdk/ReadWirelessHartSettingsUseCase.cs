/*
 * Reads a sensor's WirelessHART settings through its SDK job. When the read succeeds and an asset
 * is given, it stores the returned features on that asset through AddFeatureUseCase, and only then
 * reports success. Failures from the base class and from the job both call OnReadWHSettingsFail,
 * which carries no message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadWirelessHartSettings;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ReadWirelessHartSettingsUseCase : SdkBaseUseCase<ISdkJob, ReadWirelessHartSettingsUseCase.Parameter,
        ReadWirelessHartSettingsUseCase.ICallback>, ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ReadWirelessHartSettings.Parameter
        {
        }

        public interface ICallback
        {
            void OnReadWHSettingsFail();
            void OnReadWHSettingsSuccess(WirelessHartSensorFeatures whSensorFeatures);
        }

        private readonly AddFeatureUseCase _addFeatureUseCase;

        public ReadWirelessHartSettingsUseCase(AddFeatureUseCase addFeatureUseCase)
        {
            _addFeatureUseCase = addFeatureUseCase;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // The error text is dropped here, because the callback takes no message.
            Callback?.OnReadWHSettingsFail();
        }

        async void Sensors.Contracts.Jobs.ReadWirelessHartSettings.ICallback.OnJobEnd(bool isSuccessful, string message, WirelessHartSensorFeatures whSensorFeatures)
        {
            if (isSuccessful)
            {
                // Awaited, so the caller hears of success only after the AddFeatureUseCase call
                // has returned.
                await SaveWHSensorFeaturesAsync(whSensorFeatures);
                Callback?.OnReadWHSettingsSuccess(whSensorFeatures);
            }
            else
            {
                Callback?.OnReadWHSettingsFail();
            }
        }

        private async Task SaveWHSensorFeaturesAsync(WirelessHartSensorFeatures whSensorFeatures)
        {
            // Without an asset nothing is saved, but success is still reported to the caller.
            if (Parameters.Asset != null)
            {
                // Called without a callback argument. The request links the features to the
                // asset's UniqueID and DeviceID.
                await _addFeatureUseCase.ExecuteAsync(
                    new AddFeatureUseCase.Parameters()
                    {
                        Asset = Parameters.Asset,
                        FeatureRequest = new SensorFeatureRequest()
                        {
                            UniqueId = Parameters.Asset.UniqueID,
                            SensorIdentifier = Parameters.Asset.DeviceID,
                            Features = whSensorFeatures
                        }
                    });
            }
        }
    }
}
