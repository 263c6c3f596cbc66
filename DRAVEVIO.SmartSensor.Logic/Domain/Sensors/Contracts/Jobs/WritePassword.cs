namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class WritePassword
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        /// <inheritdoc/>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Old password of the sensor
            /// </summary>
            public string OldPassword { get; set; }
            
            /// <summary>
            /// New password of the sensor
            /// </summary>
            public string NewPassword { get; set; }
        }

        /// <summary>
        /// Besides OnJobEnd, the ISdkJobCallback base adds OnAuthError, OnAidGenerated and
        /// OnStepFail, so authentication errors reach the caller through their own method.
        /// </summary>
        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the operation is complete.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the password was successfully written; otherwise <c>false</c> if a command error occurred.</param>
            /// <param name="message">The localized string message.</param>
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
