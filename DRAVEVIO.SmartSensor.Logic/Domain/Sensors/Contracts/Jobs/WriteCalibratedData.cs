using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Measured current is given in amperes, so 4 mA must be passed as 0.004, not 4.
    /// </summary>
    public static class WriteCalibratedData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        /// <inheritdoc/>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// The measured current. Unit: amper
            /// </summary>
            public float MeasuredCurrent { get; set; }
        }

        /// <summary>
        /// Status texts come through OnStatusChanged; the outcome and the calibrated data come
        /// together in OnEnd, with isSuccessful telling whether the write went through.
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
            /// <param name="calibratedData">The calibrated data.</param>
            void OnEnd(bool isSuccessful, string message, SensorCalibratedData calibratedData);
        }
    }
}
