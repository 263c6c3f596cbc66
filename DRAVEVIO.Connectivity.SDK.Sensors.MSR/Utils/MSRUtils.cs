namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using Configurations;
    using Core.Model;

    public static class MSRUtils
    {
        /// <summary>
        /// Builds the device of a MSR sensor: its WiFi network and its web service login carry its serial number.
        /// </summary>
        public static Device BuildDevice(string deviceId)
        {
            // MD5 yields exactly the 16 bytes Guid(byte[]) needs, so the same deviceId always
            // gives the same Guid. The input is hashed as UTF-8, so the id is case-sensitive.
            var id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(deviceId)));
            return Device.Create(id, MSRDeviceType.Instance, deviceId, deviceId);
        }
    }
}
