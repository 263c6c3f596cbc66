using System;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.SdkUtils.SdkUtilsTestData;

namespace DRAVEVIO.Connectivity.SDK.Tests.SdkUtils
{
    public class SaltMapperTests
    {
        [Fact]
        public void Nameplate_CartridgeSizeReadFromTheSensorToPropertyAndBack()
        {
            var sensorNameplate = new SALTNameplate { CartridgeSize = SALTCartridgeSize.LC1000 };
            var mapper = new NameplateMapperSalt();

            var nameplate = mapper.Map(sensorNameplate);

            Assert.Equal("LC1000", nameplate.Property("SALT_cartridgeCapacity"));

            nameplate.SetProperty("SALT_cartridgeCapacity", "LC250");
            var written = mapper.Map(nameplate);

            // Writing back updates the object the mapper read from rather than building a new one.
            Assert.Same(sensorNameplate, written);
            Assert.Equal(SALTCartridgeSize.LC250, written.CartridgeSize);
        }

        [Fact]
        public void CalculatorRequest_NameplateTextsToCalculatorEnumsAndNumbers()
        {
            // Texts as the nameplate keeps them, such as "> 35%" or "5 days", which the request
            // turns into enums.
            var nameplate = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("SALT_bearingType", "Spherical"),
                NameplateMapperHelpers.CreateProperty("SALT_bearingNominalSpeed", "1500"),
                NameplateMapperHelpers.CreateProperty("SALT_bearingOuterDiameter", "150.5"),
                NameplateMapperHelpers.CreateProperty("SALT_bearingShaftOrientation", "Vertical"),
                NameplateMapperHelpers.CreateProperty("SALT_greaseType", "Synthetic"),
                NameplateMapperHelpers.CreateProperty("SALT_reductionFactorDustAndMoisture10x", "Very strong"),
                NameplateMapperHelpers.CreateProperty("SALT_reductionFactorHighLoad10x", "> 35%"),
                NameplateMapperHelpers.CreateProperty("SALT_reductionFactorTemperature10x", "85C/185F - 110C/230F"),
                NameplateMapperHelpers.CreateProperty("SALT_cartridgeCapacity", "LC500"),
                NameplateMapperHelpers.CreateProperty("SALT_operatingTimeOfBearingInHoursPerDay", "16"),
                NameplateMapperHelpers.CreateProperty("SALT_workingDaysTable", "5 days")
            };

            var request = new NameplateMapperSalt().MapToCalculatorRequest(nameplate);

            Assert.Equal(BearingType.Spherical, request.Bearing.BearingType);
            // Numeric texts become numbers: "1500" an unsigned integer and "150.5" a float.
            Assert.Equal(1500u, request.Bearing.BearingNominalSpeed);
            Assert.Equal(150.5f, request.Bearing.BearingOuterDiameter);
            Assert.Equal(ShaftOrientation.Vertical, request.Bearing.BearingShaftOrientation);
            Assert.Equal(GreaseType.Synthetic, request.Grease.GreaseType);
            Assert.Equal(ReductionFactorTypes.VeryStrong, request.Grease.ReductionFactorDustMoisture);
            Assert.Equal(ReductionFactorPercentage.GreaterThan35, request.Grease.ReductionFactorHighLoad);
            Assert.Equal(ReductionFactorTemperature.Between85And110, request.Grease.ReductionFactorTemperature);
            Assert.Equal(SALTCartridgeSize.LC500, request.CartridgeCapacity);
            Assert.Equal(OperatingTimePerDay.Hours16, request.OperatingTimePerDay);
            Assert.Equal(WorkingDaysPerWeek.Five, request.WorkingDaysPerWeek);
        }

        [Fact]
        public void Measurements_AdvertisedTrendToMeasurementFields()
        {
            // as the SDK decodes a SALT advertisement (tx power -8, fill level 300, run time 12, status 5, time stamp)
            var trend = new SALTTrend { TxPowerLevel = -8, FillLevel = 300, RunTime = 12, DeviceStatus = 5, Timestamp = 1700670336 };

            var measurement = new MeasurementsMapperSalt(new TestAppParameters())
                .Map(Asset("1.0"), new SALTMeasurementsResponse { FirmwareVersion = "2.1.0", Trend = trend });

            // The response's firmware version takes precedence over the asset's "1.0".
            Assert.Equal("2.1.0", measurement.FirmwareVersion);
            Assert.Equal("-8", measurement.Value("TxPowerLevel"));
            Assert.Equal("300", measurement.Value("FillLevel"));
            Assert.Equal("12", measurement.Value("RunTime"));
            Assert.Equal("5", measurement.Value("DeviceStatus"));
            // The advertised time stamp is passed through unchanged as text.
            Assert.Equal("1700670336", measurement.Value("UtcTimeStamp"));
            // MeasurementCreatedOn is the time of mapping, not the advertised time stamp. The
            // one-minute margin allows for a slow run.
            Assert.True((DateTime.UtcNow - measurement.TrendData[0].MeasurementCreatedOn).TotalMinutes < 1);
        }
    }
}
