using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Contract for writing a complete SensorConfigData to the sensor.
    /// </summary>
    public static class WriteConfig
    {
        /// <inheritdoc/>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// The configuration.
            /// </summary>
            public SensorConfigData SensorConfig { get; set; }
        }

        /// <summary>
        /// OnEnd returns a SensorConfigData along with the outcome.
        /// </summary>
        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the job has been updated the status.
            /// </summary>
            /// <param name="status">The localized string.</param>
            void OnStatusChanged(string status);

            /// <summary>
            /// Invoked when the operation is complete.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the configuration was successfully written.</param>
            /// <param name="message">The localized string message.</param>
            /// <param name="sensorConfig">The sensor configuration.</param>
            void OnEnd(bool isSuccessful, string message, SensorConfigData sensorConfig);
        }

        public interface ISdkJob : Contracts.Jobs.ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Lets callers check support by sensor type and firmware version before writing.
            /// </summary>
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }
    }
}
