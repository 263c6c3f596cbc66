/*
 * Declares the job contract for reading sensor values. The parameter carries an IsSensorReset
 * flag, status text arrives during the run, and the end call returns the sensor features.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ReadSensorValues
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase
        {
            public bool IsSensorReset { get; set; }
        }

        public class Result
        {
            public SensorFeatureRequest SensorFeatures { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }
    }
}
