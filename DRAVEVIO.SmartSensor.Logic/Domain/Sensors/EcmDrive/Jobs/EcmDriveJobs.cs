using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    /// <summary>
    /// The drive takes no credentials: authenticating is reaching it over Bluetooth and reading its nameplate.
    /// </summary>
    public class AuthenticateEcmDriveJob : SdkJobEcmDriveBase<Authenticate.Parameter, Authenticate.ICallback>, Authenticate.ISdkJob
    {
        public AuthenticateEcmDriveJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Authenticate.Parameter parameter, Authenticate.ICallback callback = null)
        {
            // The nameplate is read only after BeginAsync succeeds, and EndAsync(true) runs only
            // if both succeed; reading the nameplate is the whole proof of access.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await ReadNameplateAsync() != null)
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message);
    }

    public class ReadNameplateEcmDriveJob : SdkJobEcmDriveBase<ReadNameplate.Parameter, ReadNameplate.ICallback>, ReadNameplate.ISdkJob
    {
        private readonly NameplateMapperEcmDrive _nameplateMapper;
        private ReadNameplate.Result _result;

        public ReadNameplateEcmDriveJob(ILocalization localization, IPopupManager popup, NameplateMapperEcmDrive nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(ReadNameplate.Parameter parameter, ReadNameplate.ICallback callback = null)
        {
            // A new Result for every run, so OnEnd never reports data from an earlier run; after a
            // failure it may be only partly filled.
            _result = new ReadNameplate.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var nameplate = await ReadNameplateAsync();
                if (nameplate != null)
                {
                    // The firmware version is taken from the nameplate's SoftwareVersion.
                    _result.FirmwareVersion = nameplate.SoftwareVersion;
                    _result.Nameplate = _nameplateMapper.Map(nameplate);
                    await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnStatusChanged(status);

        /// <summary>
        /// The second argument is always false for the drive.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnEnd(isSuccessful, false, message, _result);
    }

    public class ReadFirmwareVersionEcmDriveJob : SdkJobEcmDriveBase<ReadFirmwareVersion.Parameter, ReadFirmwareVersion.ICallback>, ReadFirmwareVersion.ISdkJob
    {
        private string _firmwareVersion;

        public ReadFirmwareVersionEcmDriveJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(ReadFirmwareVersion.Parameter parameter, ReadFirmwareVersion.ICallback callback = null)
        {
            // Reset so that a failed run reports null, not the version from an earlier run.
            _firmwareVersion = null;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // A missing nameplate and a nameplate without SoftwareVersion both leave null and
                // skip EndAsync(true).
                _firmwareVersion = (await ReadNameplateAsync())?.SoftwareVersion;
                if (_firmwareVersion != null)
                    await EndAsync(true);
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
    }

    public class LoadMeasurementsEcmDriveJob : SdkJobEcmDriveBase<LoadMeasurements.Parameter, LoadMeasurements.ICallback>, LoadMeasurements.ISdkJob
    {
        private readonly NameplateMapperEcmDrive _nameplateMapper;
        private readonly MeasurementsMapperEcmDrive _measurementsMapper;
        private LoadMeasurements.Result _result;

        public LoadMeasurementsEcmDriveJob(ILocalization localization, IPopupManager popup, NameplateMapperEcmDrive nameplateMapper,
            MeasurementsMapperEcmDrive measurementsMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
            _measurementsMapper = measurementsMapper;
        }

        protected override async Task ExecuteJobAsync(LoadMeasurements.Parameter parameter, LoadMeasurements.ICallback callback = null)
        {
            _result = new LoadMeasurements.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var nameplate = await ReadNameplateAsync();
                if (nameplate != null)
                {
                    _result.FirmwareVersion = nameplate.SoftwareVersion;
                    _result.Nameplate = _nameplateMapper.Map(nameplate);

                    // Measurements are read only after the nameplate, starting from
                    // LastMeasurementTimestamp cast to uint.
                    var measurements = await ReadMeasurementsAsync((uint)parameter.LastMeasurementTimestamp);
                    if (measurements != null)
                    {
                        // Mapping uses the asset from the parameter as well as the raw
                        // measurements.
                        _result.MeasurementData = _measurementsMapper.Map(parameter.Asset, measurements);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnJobStatusChanged(status);

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message, _result);
    }

    public class ReadSensorValuesEcmDriveJob : SdkJobEcmDriveBase<ReadSensorValues.Parameter, ReadSensorValues.ICallback>, ReadSensorValues.ISdkJob
    {
        private readonly FeatureFactoryEcmDrive _featureFactory;
        private ReadSensorValues.Result _result;

        public ReadSensorValuesEcmDriveJob(ILocalization localization, IPopupManager popup, FeatureFactoryEcmDrive featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(ReadSensorValues.Parameter parameter, ReadSensorValues.ICallback callback = null)
        {
            _result = new ReadSensorValues.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await ReadNameplateAsync() != null)
            {
                // For the drive, the sensor values are just the self-test feature built from the
                // asset; apart from the nameplate, nothing else is read from the drive here.
                _result.SensorFeatures = _featureFactory.BuildSelfTestFeature(parameter.Asset);
                await EndAsync(true);
            }
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnStatusChanged(status);

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message, _result);
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils
{
    /// <summary>
    /// For the drive, only the nameplate step has a text; every other event yields null.
    /// </summary>
    internal class EventTranslatorEcmDrive : EventTranslatorBase
    {
        public EventTranslatorEcmDrive(ILocalization localization) : base(localization)
        {
        }

        protected override string GetString(FlowEventType eventType, object payload)
        {
            // Matches on the identifier string, so the case must equal the identifier of
            // CustomFlowEvents.ReadingNameplateEvent.
            switch (eventType.Identifier)
            {
                case "ReadingNameplate":
                    return Localization.GetString("SmartSensorEvent_ReadingNameplate");
                default:
                    return null;
            }
        }
    }
}
