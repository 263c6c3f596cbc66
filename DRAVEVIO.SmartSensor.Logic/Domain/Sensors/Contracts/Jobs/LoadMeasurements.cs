/*
 * Declares the contract for loading measurements from a sensor, with self-test, on-demand
 * measurement and nameplate restore switched on through the parameter. The callback receives
 * status text and separate events for battery, battery matrix, self-test and on-demand results
 * before OnJobEnd delivers measurements, nameplate and firmware version.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class LoadMeasurements
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }

            public NameplateData Nameplate { get; set; }

            public string FirmwareVersion { get; set; }
        }

        public class Parameter : SdkJobParameterBase
        {
            public bool SelfTestRequest { get; set; }

            public int LastMeasurementTimestamp { get; set; }

            public bool MeasurementOnDemand { get; set; }

            public NameplateData NameplateToBeRestored { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobStatusChanged(string status);

            /// <summary>
            /// The Result can carry measurement data, nameplate and firmware version together, so
            /// one call returns everything the run read.
            /// </summary>
            void OnJobEnd(bool isSuccessful, string message, Result result);

            void OnBatteryRead(SensorFeatureRequest batteryFeature);

            void OnSelfTestComplete(SensorFeatureRequest selfTestFeature);

            void OnMeasurementOnDemandComplete(bool successful);

            void OnBatteryMatrixRead(SensorFeatureRequest batteryMatrixFeature);
        }
    }
}
