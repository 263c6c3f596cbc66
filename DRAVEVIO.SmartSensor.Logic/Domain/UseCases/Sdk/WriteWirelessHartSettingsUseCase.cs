/*
 * Writes WirelessHART settings to a sensor through an SDK job and, once that succeeds, registers
 * the configured WirelessHART features with the backend for the sensor's asset. Without an asset,
 * a successful write is reported right away. Failures from the job, from the SDK base class or
 * from adding features all end in OnWriteWHSettingsFail, which carries no detail. Only a feature
 * error with a message is shown to the user first.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteWirelessHartSettings;
using System.Threading.Tasks;
using System.Collections.Generic;
using Jobs = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;


namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
	public class WriteWirelessHartSettingsUseCase : SdkBaseUseCase<ISdkJob, WriteWirelessHartSettingsUseCase.Parameter, WriteWirelessHartSettingsUseCase.ICallback>,
        Jobs.WriteWirelessHartSettings.ICallback, AddFeatureUseCase.ICallback
    {
        public class Parameter : Jobs.WriteWirelessHartSettings.Parameter { }
        public interface ICallback
        {
            void OnWriteWHSettingsFail();
            void OnWriteWHSettingsSuccess();
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        public WriteWirelessHartSettingsUseCase(IPopupManager popup, ILocalization localization, AddFeatureUseCase addFeatureUseCase)
        {
            _popup = popup;
            _localization = localization;
            _addFeatureUseCase = addFeatureUseCase;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        /// <summary>
        /// The error text is dropped because this callback has no message parameter.
        /// </summary>
        protected override void OnFail(string error) => Callback?.OnWriteWHSettingsFail();
		
		/// <summary>
		/// Declared async void so it can await the feature request before any success is reported.
		/// </summary>
		async void Jobs.WriteWirelessHartSettings.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                await AddWHSensorFeaturesAsync();
            else
                Callback?.OnWriteWHSettingsFail();
        }

        private async Task AddWHSensorFeaturesAsync()
        {
            // Features are attached to an asset, so with no asset the settings write alone counts
            // as success.
            if (Parameters.Asset != null)
            {
                // UniqueId and SensorIdentifier come from the asset and Features from the
                // parameter. The result comes back through the AddFeatureUseCase callbacks below.
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = new SensorFeatureRequest
                    {
                        UniqueId = Parameters.Asset.UniqueID,
                        SensorIdentifier = Parameters.Asset.DeviceID,
                        Features = Parameters.WHSensorFeatures
                    }
                }, this);
            }
            else
                Callback?.OnWriteWHSettingsSuccess();
        }

        /// <summary>
        /// The returned features are not used. Success is reported only after the backend has
        /// accepted them.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            Callback?.OnWriteWHSettingsSuccess();
		}
		
		async void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // A null error or an empty message skips the popup, but the caller is still told the
            // write failed.
            if (!string.IsNullOrEmpty(error?.Message))
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message);
            }
            Callback?.OnWriteWHSettingsFail();
        }
	}
}
