using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    /// <summary>
    /// Writes a sensor config, converted to the CoMo model by the mapper, to the device after
    /// authenticating.
    /// </summary>
    public class WriteConfigCoMoJob : SdkJobCoMoBase<WriteConfig.Parameter, WriteConfig.ICallback>, WriteConfig.ISdkJob
    {
        private readonly SensorConfigMapperCoMo _configMapper;

        public WriteConfigCoMoJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMo configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(WriteConfig.Parameter parameter, WriteConfig.ICallback callback = null)
        {
            // The && chain short-circuits, so a failed step skips the rest. The config is mapped
            // only after authentication succeeds.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync() && await WriteConfigAsync(_configMapper.Map(parameter.SensorConfig)))
                await EndAsync(true);
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnStatusChanged(status);

        /// <summary>
        /// The config that was asked to be written is handed back. The null-conditional keeps this
        /// from throwing when Parameter is unset.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnEnd(isSuccessful, message, Parameter?.SensorConfig);

        /// <summary>
        /// This reports support for every sensor type and firmware version.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion) => Task.FromResult(true);
    }

    public class WriteTimeCoMoJob : SdkJobCoMoBase<WriteTime.Parameter, WriteTime.ICallback>, WriteTime.ISdkJob
    {
        public WriteTimeCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WriteTime.Parameter parameter, WriteTime.ICallback callback = null)
        {
            // The time value is produced inside WriteTimeAsync. The parameter only supplies the
            // device id.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync() && await WriteTimeAsync())
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }

    public class WritePasswordCoMoJob : SdkJobCoMoBase<WritePassword.Parameter, WritePassword.ICallback>, WritePassword.ISdkJob
    {
        public WritePasswordCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(WritePassword.Parameter parameter, WritePassword.ICallback callback = null)
        {
            // The old password must authenticate first. If it is rejected, the new password is
            // never sent.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync(parameter.OldPassword) && await AuthenticateResetAsync(parameter.NewPassword))
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    public class NameplateModelBuilderCoMoMotor : NameplateModelBuilderBase
    {
        public NameplateModelBuilderCoMoMotor(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    public class NameplateModelBuilderCoMoPump : NameplateModelBuilderBase
    {
        public NameplateModelBuilderCoMoPump(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }

    /// <summary>
    /// Pump nameplates are validated with the CoMoBase sensor type.
    /// </summary>
    public class NameplateValidatorCoMoPump : NameplateValidatorSmartSensor
    {
        public NameplateValidatorCoMoPump(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils, SensorType.CoMoBase)
        {
        }
    }
}
