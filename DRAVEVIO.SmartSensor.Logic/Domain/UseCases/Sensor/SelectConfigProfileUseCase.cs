/*
 * Chooses a configuration profile for a sensor from those its firmware version supports, then
 * changes the sensor's asset type to match through ChangeAssetTypeUseCase. When AssetType is 0,
 * several profiles lead to a selection popup, a single profile is taken automatically, and no
 * profiles is reported as a failure. A non-zero AssetType skips selection and goes straight to the
 * change. Every path that reaches a result ends in End, which hides progress if it was shown and
 * reports through ICallback.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SelectConfigProfileUseCase : IUseCase<SelectConfigProfileUseCase.Parameter, SelectConfigProfileUseCase.ICallback>, ChangeAssetTypeUseCase.ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ChangeAssetType.Parameter
        {

        }

        public interface ICallback
        {
            void OnSelectConfigProfileSuccess(ConfigurationProfile configurationProfile);
            void OnSelectConfigProfileFail(string message, bool canceled);
        }

        private readonly IPopupManager _popup;
        private readonly ChangeAssetTypeUseCase _changeAssetTypeUseCase;

        private Parameter _parameters;
        private ICallback _callback;
        /// <summary>
        /// Set only in the popup path, which is the only path that shows progress, so End hides
        /// progress only in that case.
        /// </summary>
        private bool _isProgressShown;

        public SelectConfigProfileUseCase(IPopupManager popup, ChangeAssetTypeUseCase changeAssetTypeUseCase)
        {
            _popup = popup;
            _changeAssetTypeUseCase = changeAssetTypeUseCase;
        }

        private System.Collections.Generic.IEnumerable<ConfigurationProfile> _supportedConfigProfiles;
        private ConfigurationProfile _selectedProfile;

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            var fwVersion = _parameters.SensorInfo.FirmwareVersion;
            _supportedConfigProfiles = await GetSupportedConfigProfilesAsync(fwVersion);
            if (_parameters.AssetType == 0)
            {
                // If no profile list was returned, the null-conditional comparison is false.
                // Execution then falls to the checks below and ends in the not-canceled failure.
                if (_supportedConfigProfiles?.Count() > 1)
                {
                    await _popup.ShowSelectConfigProfilePopupAsync(_supportedConfigProfiles, async (dialogResult, configProfile) =>
                    {
                        if (dialogResult == DialogResult.Ok)
                        {
                            _isProgressShown = true;
                            await _popup.ShowProgressAsync();
                            _selectedProfile = configProfile;
                            _parameters.AssetType = configProfile.AssetTypeId;
                            await ChangeAssetTypeAsync();
                        }
                        else
                        {
                            // canceled is true here, which separates a user cancel from the
                            // no-profiles failure below.
                            _callback?.OnSelectConfigProfileFail(null, true);
                        }
                    });
                }
                else if (_supportedConfigProfiles != null && _supportedConfigProfiles.Any())
                {
                    _selectedProfile = _supportedConfigProfiles.First();
                    _parameters.AssetType = _selectedProfile.AssetTypeId;
                    await ChangeAssetTypeAsync();
                }
                else
                {
                    _callback?.OnSelectConfigProfileFail(null, false);
                }
            }
            else
                await ChangeAssetTypeAsync();
        }

        public void Stop()
        {
            _changeAssetTypeUseCase.Stop();
        }

        /// <summary>
        /// Passes the sensor type explicitly, so _parameters is read only when that type is 0. The
        /// result is true when at least one profile exists.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            var profiles = await GetSupportedConfigProfilesAsync(firmwareVersion, sensorTypeKey.SensorType);
            return profiles != null && profiles.Any();
        }

        private async Task ChangeAssetTypeAsync()
        {
            // The change is skipped when the sensor already has the target asset type or the
            // change use case does not support it. Both cases count as success.
            if (_parameters.SensorInfo.SensorTypeKey.AssetType != _parameters.AssetType &&
                _changeAssetTypeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey))
            {
                await _changeAssetTypeUseCase.ExecuteAsync(new Sdk.ChangeAssetTypeUseCase.Parameter
                {
                    WithoutAsset = _parameters.SensorInfo,
                    AssetType = _parameters.AssetType
                }, this);
            }
            else
            {
                End(true);
            }
        }

        void ChangeAssetTypeUseCase.ICallback.OnChangeAssetTypeSuccess()
        {
            End(true);
        }

        void ChangeAssetTypeUseCase.ICallback.OnChangeAssetTypeFail(string message)
        {
            End(false, message);
        }

        private async Task<System.Collections.Generic.IEnumerable<ConfigurationProfile>> GetSupportedConfigProfilesAsync(string fwVersion, SensorType type = 0)
        {
            // A type of 0 means "use the sensor's own type" from the current parameters.
            var sensorType = type == 0 ? _parameters.SensorInfo.SensorTypeKey.SensorType : type;
            return await FirmwareRepositoryUtils.GetSupportedConfigProfilesAsync(fwVersion, sensorType);
        }

        /// <summary>
        /// Declared async void, so callers continue without waiting for the progress popup to hide.
        /// </summary>
        private async void End(bool isSuccessful, string message = null)
        {
            if (_isProgressShown)
                await _popup.HideProgressAsync();

            if (isSuccessful)
            {
                // When the caller supplied AssetType and no profile was chosen, the profile whose
                // AssetTypeId matches it is reported. This is null if no profile matches.
                _callback?.OnSelectConfigProfileSuccess(_selectedProfile ?? _supportedConfigProfiles?.FirstOrDefault(p => p.AssetTypeId == _parameters.AssetType));
            }
            else
            {
                _callback?.OnSelectConfigProfileFail(message, false);
            }
        }
    }
}
