using System;

namespace DRAVEVIO.SmartSensor.Common.Network.Error
{
    /// <summary>
    /// Represents error response from web API.
    /// </summary>
    public class ApiError
    {
        /// <summary>
        /// Specific error code
        /// </summary>
        public ApiErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Short message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Underlying reason
        /// </summary>
        public Exception Exception { get; set; }
    }
}
