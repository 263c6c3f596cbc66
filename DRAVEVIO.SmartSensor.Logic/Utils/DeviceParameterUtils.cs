/*
 * Formats device and app details from the platform device-parameters service into display strings.
 * It also keeps a device ID that stays the same across calls by storing it in local storage. Both
 * services are resolved once, when the class is first used.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class DeviceParameterUtils
    {
        #region Private members

        private static readonly IDeviceParameters _deviceParameters = DependencyManager.Resolve<IDeviceParameters>();
        private static readonly ILocalStorage _localStorage = DependencyManager.Resolve<ILocalStorage>();

        #endregion Private members

        public static string GetOsVersion()
        {
            return $"{_deviceParameters.GetOsType()} {_deviceParameters.GetOsVersion()}";
        }

        public static string GetAppVersion()
        {
            // For example, version "2.1" with code "45" gives "2.1 (45)".
            return $"{_deviceParameters.GetAppVersion()} ({_deviceParameters.GetAppVersionCode()})";
        }

        public static string GetPhoneType()
        {
            return $"{_deviceParameters.GetManufacturer()} {_deviceParameters.GetModel()}";
        }

        /// <summary>
        /// On the first call with nothing stored, asks the platform for an ID and saves it under
        /// "DeviceUid"; later calls return the stored value without asking the platform again.
        /// </summary>
        public static string GetDeviceUid()
        {
            var deviceId = _localStorage.GetData<string>("DeviceUid");

            if (deviceId == null)
            {
                deviceId = _deviceParameters.GetUid();
                _localStorage.PutData<string>("DeviceUid", deviceId);
            }

            return deviceId;
        }

        public static string GetOsType()
        {
            return _deviceParameters.GetOsType();
        }

        public static string GetAppVersionName()
        {
            return _deviceParameters.GetAppVersion();
        }
        
        public static string GetAppStoreName()
        {
            return _deviceParameters.GetAppStoreName();
        }
    }
}
