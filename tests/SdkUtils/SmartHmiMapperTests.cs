using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.SdkUtils.SdkUtilsTestData;

namespace DRAVEVIO.Connectivity.SDK.Tests.SdkUtils
{
    public class SmartHmiMapperTests
    {
        [Fact]
        public void Measurements_MillimetresToMetresMillibarAsHectopascalAndCubicCentimetresAsVolume()
        {
            var values = new SmartHMIMeasurementsResponse
            {
                PV = 2500, PVUnit = SmartHMIMeasurementUnit.mm,
                SV = 250, SVUnit = SmartHMIMeasurementUnit.mBar,
                TV = 250, TVUnit = SmartHMIMeasurementUnit.hPa,
                QV = 2500, QVUnit = SmartHMIMeasurementUnit.cc,
                ActiveDiagnostics = new byte[2]
            };

            var measurement = new MeasurementsMapperSmartHMISensor(new TestAppParameters()).Map(Asset("1.0"), values);

            Assert.Equal("2.5", measurement.Value("PVLength"));
            Assert.Equal("2.5", measurement.Value("TVPressure"));
            Assert.Equal("2.5", measurement.Value("SVPressure"));
            Assert.Equal("2.5", measurement.Value("QVVolume"));
        }
    }
}
