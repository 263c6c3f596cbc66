using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ShockDetection
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        /// <summary>
        /// Result of shock detection check
        /// </summary>
        public enum ResultStatus
        {
            /// <summary>
            /// NotSupported is a value of its own, separate from Error, so a sensor without this
            /// check is not counted as an error.
            /// </summary>
            NotSupported,
            DamageDetected,
            NoDamage,
            Error
        }

        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// The sensor firmware version.
            /// </summary>
            public string FirmwareVersion { get; set; }
        }

        public class Result
        {
            public SensorFeatureRequest ShockDetectionFeature { get; set; }
            /// <summary>
            /// Status gives the outcome category, while ShockDetectionFeature carries the matching
            /// sensor feature request.
            /// </summary>
            public ResultStatus Status { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the job has ended.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the configuration was successfully retrieved.</param>
            /// <param name="message">The localized string message.</param>
            /// <param name="result">Shock detection result.</param>
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }
    }
}
