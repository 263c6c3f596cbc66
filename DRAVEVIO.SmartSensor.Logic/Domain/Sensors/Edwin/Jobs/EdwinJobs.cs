using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class WriteNameplateEdwinJob : SdkJobEdwinBase<WriteNameplate.Parameter, WriteNameplate.ICallback>, WriteNameplate.ISdkJob
    {
        private readonly NameplateMapperEdwin _nameplateMapper;

        public WriteNameplateEdwinJob(ILocalization localization, IPopupManager popup, NameplateMapperEdwin nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(WriteNameplate.Parameter parameter, WriteNameplate.ICallback callback = null)
        {
            // Short-circuit && keeps the order. Each step runs only if the previous one returned
            // true, so the nameplate is mapped only after authentication.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync() && await WriteNameplateAsync(_nameplateMapper.Map(parameter.Nameplate)))
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }

    public class WriteFirmwareEdwinJob : SdkJobEdwinBase<WriteFirmware.Parameter, WriteFirmware.ICallback>, WriteFirmware.ISdkJob
    {
        private int _lastProgress;

        public WriteFirmwareEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WriteFirmware.Parameter parameter, WriteFirmware.ICallback callback = null)
        {
            // Reported before the connection attempt, so callers see it even when BeginAsync
            // fails.
            Callback?.OnJobFirmwareUpdateStateChanged(WriteFirmware.State.Connecting);

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                // Flushing is reported only after connecting and authenticating succeed.
                Callback?.OnJobFirmwareUpdateStateChanged(WriteFirmware.State.Flushing);
                if (await UpdateFirmwareAsync(new EdwinFirmware { FileContent = parameter.FirmwareContent }))
                    await EndAsync(true);
            }
        }

        /// <summary>
        /// Truncates to a whole percent: 37 of 150 gives 24. The callback fires only when the
        /// percent changes, and 0 is not reported first because _lastProgress starts at 0.
        /// </summary>
        public override void OnFirmwareProgress(int current, int total)
        {
            var progress = (int)((double)current / total * 100.0);
            if (progress != _lastProgress)
            {
                Callback?.OnJobFirmwareUpdateProgress(progress);
                _lastProgress = progress;
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);

        /// <summary>
        /// Bootloader files are never handled by this job, and empty firmware content also counts
        /// as unsupported.
        /// </summary>
        public bool IsSupported(FirmwareFileResponse fwFile, bool isBootloader) => !isBootloader && !string.IsNullOrEmpty(fwFile.FirmwareContent);
    }

    public class WriteTimeEdwinJob : SdkJobEdwinBase<WriteTime.Parameter, WriteTime.ICallback>, WriteTime.ISdkJob
    {
        public WriteTimeEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WriteTime.Parameter parameter, WriteTime.ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync() && await WriteTimeAsync())
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }

    public class WritePasswordEdwinJob : SdkJobEdwinBase<WritePassword.Parameter, WritePassword.ICallback>, WritePassword.ISdkJob
    {
        public WritePasswordEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WritePassword.Parameter parameter, WritePassword.ICallback callback = null)
        {
            // The new passkey must fit in a ushort (0 to 65535). For example, "70000" is rejected
            // before any connection is made.
            var newPassKey = ParseUtils.ParseInt(parameter.NewPassword);
            if (newPassKey < 0 || newPassKey > ushort.MaxValue)
            {
                // Ends without connecting, with a null message.
                Callback?.OnJobEnd(false, null);
                return;
            }

            var passwords = new EdwinChangePassKey
            {
                OldPassKey = (ushort)ParseUtils.ParseInt(parameter.OldPassword),
                NewPassKey = (ushort)newPassKey
            };

            // Authenticates with the old password before the change is sent.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync(parameter.OldPassword) && await AuthenticateResetAsync(passwords))
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }

    /// <summary>
    /// Commissioning settings of a bearing/gearing sensor: the sensor properties named like its settings are written into them.
    /// </summary>
    public class WriteCommissioningSettingsEdwinJob : SdkJobEdwinBase<WriteCommissioningSettings.Parameter, WriteCommissioningSettings.ICallback>, WriteCommissioningSettings.ISdkJob
    {
        private readonly SensorConfigMapperEdwin _configMapper;

        public WriteCommissioningSettingsEdwinJob(ILocalization localization, IPopupManager popup, SensorConfigMapperEdwin configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(WriteCommissioningSettings.Parameter parameter, WriteCommissioningSettings.ICallback callback = null)
        {
            // Read-modify-write: settings are read, mapped to features, overwritten where a
            // property key matches, mapped back and written. Settings not named by a property keep
            // their current values.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                var settings = await ReadSettingsAsync();
                if (settings != null)
                {
                    var config = _configMapper.Map(settings);
                    // A null data source overwrites nothing, so the current settings are written
                    // back unchanged.
                    foreach (var property in parameter.SettingsDataSource?.SensorProperties ?? new List<SensorPropertyValueResponse>())
                    {
                        // Only the first feature with a matching key is updated. Properties
                        // without a matching key are ignored.
                        var feature = config.FirstOrDefault(f => f.FeatureKey == property.PropertyKey);
                        if (feature != null)
                            feature.FeatureValue = property.PropertyValue;
                    }

                    if (await WriteSettingsAsync(_configMapper.Map(config)))
                        await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// True only when the data source has at least one property; a null source or null list
        /// gives false.
        /// </summary>
        public Task<bool> IsSupportedAsync(WriteCommissioningSettings.Parameter.DataSource dataSource) =>
            Task.FromResult(dataSource?.SensorProperties?.Any() == true);

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class NameplateValidatorEdwin : NameplateValidatorSmartSensor
    {
        public NameplateValidatorEdwin(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils, SensorType.Edwin)
        {
        }
    }

    public class ConnectionImprovementConfigEdwin : ConnectionImprovementConfigSmartSensor
    {
    }

    public class EdwinUtils : SmartSensor.Utils.SmartSensorUtils
    {
        /// <summary>
        /// Passkeys are numeric strings of 1 to 5 digits, defaulting to "0". Five digits allow
        /// values above 65535, which WritePasswordEdwinJob rejects.
        /// </summary>
        public override PasswordInformation GetPasswordInformation()
        {
            return new PasswordInformation
            {
                DefaultPasskey = "0",
                MinPasswordLength = 1,
                MaxPasswordLength = 5,
                IsNumericPassword = true,
                IsAidSupported = true
            };
        }

        /// <summary>
        /// Only another Edwin is offered as a replacement for an Edwin.
        /// </summary>
        public override SensorType[] GetSupportedSensorTypesForReplacement() => new[] { SensorType.Edwin };
    }
}
