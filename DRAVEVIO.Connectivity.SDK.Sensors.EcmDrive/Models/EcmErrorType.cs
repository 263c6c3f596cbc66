namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// Represents possible ecm error types.
    /// </summary>
    public enum EcmErrorType
    {
        /// <summary>
        /// Represents error when response header is mismatch.
        /// </summary>
        ReplyHeaderMismatch,

        /// <summary>
        /// Represents error when response checksum is mismatch.
        /// </summary>
        CheckSumMismatch,

        /// <summary>
        /// Represents error when response address is mismatch.
        /// </summary>
        AddressMismatch,

        /// <summary>
        /// Represents error when response command is mismatch.
        /// </summary>
        CommandMismatch
    }
}
