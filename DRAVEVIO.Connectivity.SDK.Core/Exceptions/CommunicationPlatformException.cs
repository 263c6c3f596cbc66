using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    /// <summary>
    /// Defines exceptions related with a problem with Bluetooth, WiFi or other communication platforms
    /// </summary>
    public class CommunicationPlatformException : Exception
    {
        /// <summary>
        /// Flag to indicate whether the exception is recoverable of not
        /// </summary>
        public bool IsRecoverable { get; }

        /// <summary>
        /// Instantiates a new exception with message, isRecoverable and innerExcepction parameters
        /// </summary>
        public CommunicationPlatformException(string message, bool isRecoverable, Exception innerException) : base(message, innerException)
        {
            // IsRecoverable is set only in the constructors and cannot change afterwards.
            IsRecoverable = isRecoverable;
        }

        /// <summary>
        /// Instantiates a new exception with message and isRecoverable parameters
        /// </summary>
        public CommunicationPlatformException(string message, bool isRecoverable) : base(message)
        {
            IsRecoverable = isRecoverable;
        }
    }
}
