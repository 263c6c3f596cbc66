using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    /// <summary>
    /// Reads the firmware version and then the nameplate from a SALT sensor.
    /// </summary>
    public class ReadNameplateSaltJob : SdkJobSaltBase<ReadNameplate.Parameter, ReadNameplate.ICallback>, ReadNameplate.ISdkJob
    {
        private readonly NameplateMapperSalt _nameplateMapper;
        private ReadNameplate.Result _result;

        public ReadNameplateSaltJob(ILocalization localization, IPopupManager popup, NameplateMapperSalt nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(ReadNameplate.Parameter parameter, ReadNameplate.ICallback callback = null)
        {
            // A fresh Result each run, so a failed run never reports values from an earlier run.
            _result = new ReadNameplate.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                _result.FirmwareVersion = await ReadFirmwareVersionAsync();
                // The nameplate is read only after a non-null firmware version.
                var nameplate = _result.FirmwareVersion != null ? await ReadNameplateAsync() : null;
                if (nameplate != null)
                {
                    _result.Nameplate = _nameplateMapper.Map(nameplate);
                    await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnStatusChanged(status);

        /// <summary>
        /// On failure, the Result may hold only the firmware version.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnEnd(isSuccessful, false, message, _result);
    }

    public class ReadFirmwareVersionSaltJob : SdkJobSaltBase<ReadFirmwareVersion.Parameter, ReadFirmwareVersion.ICallback>, ReadFirmwareVersion.ISdkJob
    {
        private string _firmwareVersion;

        public ReadFirmwareVersionSaltJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(ReadFirmwareVersion.Parameter parameter, ReadFirmwareVersion.ICallback callback = null)
        {
            // Cleared so that a failed run reports null rather than an earlier version.
            _firmwareVersion = null;

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                _firmwareVersion = await ReadFirmwareVersionAsync();
                if (_firmwareVersion != null)
                    await EndAsync(true);
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
    }

    /// <summary>
    /// Reads the self-test and turns it into a feature for the asset.
    /// </summary>
    public class ReadSelfTestSaltJob : SdkJobSaltBase<SelfTest.Parameter, SelfTest.ICallback>, SelfTest.ISdkJob
    {
        private readonly FeatureFactorySalt _featureFactory;
        private SelfTest.Result _result;

        public ReadSelfTestSaltJob(ILocalization localization, IPopupManager popup, FeatureFactorySalt featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(SelfTest.Parameter parameter, SelfTest.ICallback callback = null)
        {
            _result = new SelfTest.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                var selfTest = await ReadSelfTestAsync();
                if (selfTest != null)
                {
                    _result.SelfTestFeature = _featureFactory.BuildSelfTestFeature(parameter.Asset, selfTest);
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message, _result);
    }

    /// <summary>
    /// Sensor values for SALT are built from the self-test read, not from a measurements read.
    /// </summary>
    public class ReadSensorValuesSaltJob : SdkJobSaltBase<ReadSensorValues.Parameter, ReadSensorValues.ICallback>, ReadSensorValues.ISdkJob
    {
        private readonly FeatureFactorySalt _featureFactory;
        private ReadSensorValues.Result _result;

        public ReadSensorValuesSaltJob(ILocalization localization, IPopupManager popup, FeatureFactorySalt featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(ReadSensorValues.Parameter parameter, ReadSensorValues.ICallback callback = null)
        {
            _result = new ReadSensorValues.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                var selfTest = await ReadSelfTestAsync();
                if (selfTest != null)
                {
                    _result.SensorFeatures = _featureFactory.BuildSelfTestFeature(parameter.Asset, selfTest);
                    await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnStatusChanged(status);

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message, _result);
    }

    /// <summary>
    /// Runs a purge that the user can stop partway through.
    /// </summary>
    public class PurgeSaltJob : SdkJobSaltBase<Purge.Parameter, Purge.ICallback>, Purge.ISdkJob
    {
        private CancellationTokenSource _cancellation;
        private bool _isStopped;

        public PurgeSaltJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Purge.Parameter parameter, Purge.ICallback callback = null)
        {
            // Each run starts unstopped and with its own token source, so a stop from an earlier
            // run does not carry over.
            _isStopped = false;
            _cancellation = new CancellationTokenSource();

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await AuthenticateAsync())
            {
                var purged = await PurgeAsync(_cancellation.Token);
                // A purge stopped by the user still ends the job as a success. OnEnd reports the
                // stop through _isStopped.
                if (purged || _isStopped)
                    await EndAsync(true);
            }
        }

        public void StopPurge()
        {
            // The flag is set before cancelling, so it is already true when PurgeAsync returns
            // after cancellation.
            _isStopped = true;
            _cancellation?.Cancel();
        }

        /// <summary>
        /// The status name picks the localization key; a status named X reads "PurgeStatus_X".
        /// </summary>
        public override void OnPurgeStatusChanged(SALTPurgeStatus status) => Callback?.OnStatusChanged(Localization.GetString($"PurgeStatus_{status}"));

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, _isStopped, message);
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Utils
{
    /// <summary>
    /// Unlike the MSR builder, the sensor type key comes from the caller.
    /// </summary>
    public class NameplateModelBuilderSalt : NameplateModelBuilderBase
    {
        public NameplateModelBuilderSalt(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }

    /// <summary>
    /// Uses the shared smart-sensor validation with the sensor type fixed to SALTStar.
    /// </summary>
    public class NameplateValidatorSalt : NameplateValidatorSmartSensor
    {
        public NameplateValidatorSalt(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils, SensorType.SALTStar)
        {
        }
    }
}
