using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Contract for a job that turns sensor synchronization on or off.
    /// </summary>
    public static class SetSynchronization
    {
        /// <summary>
        /// MasterSensorMAC and MasterSensorIdentifier are both plain strings. Which one applies
        /// depends on the master's generation, as described on each property.
        /// </summary>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Whether synchronization is enabled or disabled.
            /// </summary>
            public bool Enable { get; set; }

            /// <summary>
            /// The toggle sensor MAC ID to be used by MPx Toggle Master.
            /// If <c>null</c>, no changes will be made.
            /// Note: for v2 Master it is just  identifier.
            /// </summary>
            public string MasterSensorMAC { get; set; }

            /// <summary>
            /// Master identifier (only for v2 Master).
            /// </summary>
            public string MasterSensorIdentifier { get; set; }
        }

        public class Result
        {
            /// <summary>
            /// Synchronization feature values reported back to the caller.
            /// </summary>
            public SensorFeatureRequest SynchronizationFeature { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the job has ended.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the configuration was successfully retrieved.</param>
            /// <param name="message">The localized string message.</param>
            /// <param name="result">Feature values.</param>
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public interface ISdkJob : Contracts.Jobs.ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Lets callers check support by sensor type and firmware version.
            /// </summary>
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }
    }
}
