namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Parameter adds nothing: the ECM drive job builds the time request itself, after connecting,
    /// with no value from the caller.
    /// </summary>
    public static class WriteTime
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        /// <inheritdoc/>
        public class Parameter : SdkJobParameterBase
        {
        }
        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the operation is complete.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the time was successfully written.</param>
            /// <param name="message">The localized string message.</param>
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
