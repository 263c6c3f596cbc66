using System;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Contracts
{
    public class ConfigurationTests
    {
        [Fact]
        public void ApiUrl_ComesFromTheSettingOrPointsAtThisMachine()
        {
            // ApiUrl is read for the Connect hosting location.
            Configuration.SetHostingLocation(HostingLocation.Connect);
            var setting = Environment.GetEnvironmentVariable("SMARTSENSOR_API_URL");

            // Without the setting, the URL must point at the loopback address.
            if (string.IsNullOrWhiteSpace(setting))
                Assert.Equal("127.0.0.1", new Uri(Configuration.ApiUrl).Host);
            else
                Assert.Equal(setting, Configuration.ApiUrl);
        }
    }
}
