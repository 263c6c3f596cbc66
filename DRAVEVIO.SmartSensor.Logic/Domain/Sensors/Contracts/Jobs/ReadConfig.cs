/*
 * Declares the read-configuration job contract. The parameter adds nothing, status text is
 * reported during the run, and OnEnd delivers the sensor configuration.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ReadConfig
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Lets callers check asynchronously whether a sensor type and firmware version are
            /// supported before starting the job.
            /// </summary>
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public class Result
        {
            public SensorConfigData SensorConfig { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnEnd(bool isSuccessful, string message, Result result);
        }
    }
}
