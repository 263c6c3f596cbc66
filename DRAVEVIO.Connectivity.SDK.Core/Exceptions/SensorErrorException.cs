using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    /// <summary>
    /// Defines exceptions related with sensors in connection devices.
    /// </summary>
    public class SensorErrorException : Exception
    {
        /// <summary>
        /// Instantiates a new exception with an error that will be shown instead of its exception message
        /// </summary>
        public SensorErrorException(object error) : base(error?.ToString())
        {
            // Error may be null; the base message is then built from null and falls back to the
            // default exception message.
            Error = error;
        }

        /// <summary>
        /// Instance of the error that will be shown instead of its exception message
        /// </summary>
        public object Error { get; }

        /// <summary>
        /// Returns its exception message
        /// </summary>
        /// <returns>Exception error message</returns>
        public override string ToString()
        {
            // Replaces the base output, so no stack trace or inner exception appears. A null Error
            // yields the class name.
            return Error?.ToString() ?? nameof(SensorErrorException);
        }
    }
}
