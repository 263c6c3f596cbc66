using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public enum ScanErrorType
    {
        MissingPermission,
        ConnectionIsNotAvailable,
        ConnectionIsNotEnabled,
        DeviceFoundTimeout
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        /// <summary>
        /// Produces "deviceName (deviceId): message"; a null name leaves the text starting with "
        /// (".
        /// </summary>
        public DeviceConnectionException(Guid deviceId, string deviceName, string message) : base($"{deviceName} ({deviceId}): {message}")
        {
        }

        public DeviceConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
