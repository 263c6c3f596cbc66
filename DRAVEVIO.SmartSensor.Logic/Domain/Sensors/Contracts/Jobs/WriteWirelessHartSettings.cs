using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// WHSensorFeatures has the same type that ReadWirelessHartSettings returns, so a read result
    /// can be edited and written back.
    /// </summary>
    public static class WriteWirelessHartSettings
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        /// <inheritdoc/>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Sensor WirelessHart Features
            /// </summary>
            public WirelessHartSensorFeatures WHSensorFeatures { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the operation is complete.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the configuration was successfully written.</param>
            /// <param name="message">The localized string message.</param>
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
