using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// The app, OS and device values of this machine.
    /// </summary>
    public class DeviceParameters : IDeviceParameters
    {
        private static readonly Version _version = typeof(DeviceParameters).Assembly.GetName().Version ?? new Version(1, 0, 0, 0);

        public string GetAppVersion() => $"{_version.Major}.{_version.Minor}.{Math.Max(_version.Build, 0)}";

        public string GetAppVersionCode() => Math.Max(_version.Revision, 0).ToString();

        public string GetOsVersion() => Environment.OSVersion.Version.ToString();

        public string GetOsType() => OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "macOS" : OperatingSystem.IsLinux() ? "Linux" : RuntimeInformation.OSDescription;

        public string GetUid()
        {
            var machineId = ReadFirstLine("/etc/machine-id") ?? Environment.MachineName;
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(machineId))).ToString();
        }

        public string GetManufacturer() => ReadFirstLine("/sys/class/dmi/id/sys_vendor") ?? "unknown";

        public string GetModel() => ReadFirstLine("/sys/class/dmi/id/product_name") ?? Environment.MachineName;

        public string GetAppStoreName() => typeof(DeviceParameters).Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? "SmartSensor";

        private static string ReadFirstLine(string path)
        {
            try
            {
                var line = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
                return string.IsNullOrEmpty(line) ? null : line;
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
