using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
    public enum HostingLocation
    {
        /// <summary>
        /// ChinaProd has the same value as ConnectChina, so the two compare equal and select the
        /// same URL.
        /// </summary>
        Connect,
        ConnectChina,
        ChinaProd = ConnectChina
    }

    /// <summary>
    /// Application settings. The API address of each hosting location comes from the environment
    /// (SMARTSENSOR_API_URL, SMARTSENSOR_API_URL_CHINA) and points at this machine by default.
    /// </summary>
    public static class Configuration
    {
        private const string DefaultApiUrl = "http://127.0.0.1:5080/";

        private static HostingLocation _hostingLocation = HostingLocation.Connect;

        public static HostingLocation HostingLocation => _hostingLocation;

        /// <summary>
        /// Read from the environment on every access, so a changed variable takes effect on the
        /// next call.
        /// </summary>
        public static string ApiUrl => GetApiUrl(_hostingLocation);

        public static bool IsDebugMode => Environment.GetEnvironmentVariable("SMARTSENSOR_DEBUG") == "1";

        public static IEnumerable<string> SupportedLanguages { get; } = new[] { "en", "de", "fr", "es", "it", "pt", "sv", "zh" };

        public static void SetHostingLocation(HostingLocation hostingLocation)
        {
            _hostingLocation = hostingLocation;
        }

        private static string GetApiUrl(HostingLocation hostingLocation)
        {
            var connectUrl = Setting("SMARTSENSOR_API_URL") ?? DefaultApiUrl;
            // The China location falls back to the main URL, and then to the local default.
            return hostingLocation == HostingLocation.ConnectChina ? Setting("SMARTSENSOR_API_URL_CHINA") ?? connectUrl : connectUrl;
        }

        private static string Setting(string name)
        {
            var value = Environment.GetEnvironmentVariable(name);
            // Blank or whitespace-only values count as unset, so they fall through to the
            // defaults.
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
