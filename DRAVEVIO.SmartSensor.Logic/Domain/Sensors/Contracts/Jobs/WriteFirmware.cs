namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// IsBootLoader decides which update type is taken from the package: any non-application type
    /// when true, only the application type when false.
    /// </summary>
    public static class WriteFirmware
    {
        /// <inheritdoc/>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Firmware file content
            /// </summary>
            public byte[] FirmwareContent { get; set; }
            /// <summary>
            /// True if the file is bootloader
            /// </summary>
            public bool IsBootLoader { get; set; }
        }

        /// <summary>
        /// The DFU job reports Connecting before it opens the link and Flushing once connected.
        /// </summary>
        public enum State
        {
            Connecting,
            Flushing,
            Verifing,
            Updating
        }
        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the job during the firmware update process
            /// </summary>
            /// <param name="percentage"></param>
            void OnJobFirmwareUpdateProgress(int percentage);
            /// <summary>
            /// Invoked when the job changes activity status
            /// </summary>
            /// <param name="state"></param>
            void OnJobFirmwareUpdateStateChanged(State state);
            /// <summary>
            /// Invoked when the operation is complete.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the configuration was successfully written.</param>
            /// <param name="message">The localized string message.</param>
            void OnJobEnd(bool isSuccessful, string message);
        }

        /// <summary>
        /// Qualified so the base is the generic job contract, not this nested interface of the same
        /// name.
        /// </summary>
        public interface ISdkJob : Contracts.Jobs.ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Lets a caller check a file before running the job; the DFU job decodes the content
            /// as Base64 and looks for a matching update type.
            /// </summary>
            bool IsSupported(DRAVEVIO.SmartSensor.Common.DataModels.Responses.FirmwareFileResponse fwFile, bool isBootloader);
        }
    }
}
