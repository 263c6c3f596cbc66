using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SdkUtils
{
    public class SmartSensorMapperTests
    {
        [Fact]
        public void Nameplate_SelectedMotorConfigToAssetPropertiesAndEditedValuesBack()
        {
            // SelectedMotorConfig = 2 makes the nameplate come from MotorConfig2 (400 V, 0.75, 60
            // Hz), not MotorConfig1.
            var sensorNameplate = new SmartSensorNameplate
            {
                MotorType = MotorType.Induction,
                SelectedMotorConfig = 2,
                MotorConfig1 = new SmartSensorMotorConfig { Voltage = 690, Current = 112, Speed = 1485, PowerFactor = 0.5f, Power = 110, LineFrequency = 50 },
                MotorConfig2 = new SmartSensorMotorConfig { Voltage = 400, Current = 160, Speed = 1480, PowerFactor = 0.75f, Power = 90, LineFrequency = 60 },
                DsBearing = "6316",
                NdsBearing = "6313"
            };
            var mapper = new NameplateMapperSmartSensor();

            var nameplate = mapper.Map(sensorNameplate);

            Assert.Equal("400", nameplate.Property("Nameplate_Voltage"));
            Assert.Equal("0.75", nameplate.Property("Nameplate_PowerFact"));
            Assert.Equal("60", nameplate.Property("Nameplate_LineFrequency"));
            Assert.Equal("Induction", nameplate.Property("ShaftRotationType"));
            Assert.Equal("6313", nameplate.Property("Nameplate_NDSBearing"));

            nameplate.SetProperty("Nameplate_Voltage", "415.5");
            nameplate.SetProperty("ShaftRotationType", "Synchronous");
            // Mapping back writes into the same SmartSensorNameplate instance and only into the
            // selected config, so MotorConfig1 keeps 690 V.
            var written = mapper.Map(nameplate);

            Assert.Same(sensorNameplate, written);
            Assert.Equal(415.5f, written.MotorConfig2.Voltage);
            Assert.Equal(0.75f, written.MotorConfig2.PowerFactor);
            Assert.Equal(690f, written.MotorConfig1.Voltage);
            Assert.Equal(MotorType.Synchronous, written.MotorType);
        }

        [Fact]
        public void Measurements_FirmwareFrom9_3_BearingConditionFromPeakToPeakAndCappedKurtosis()
        {
            // The asset says 9.1.0 but the response says 9.3.0. The response's version is reported
            // and selects the 9.3+ rules.
            var measurement = new MeasurementsMapperSmartSensor(new TestAppParameters())
                .Map(SdkUtilsTestData.Asset("9.1.0"), Measurements("9.3.0"));

            Assert.Equal(7, measurement.AssetID);
            Assert.Equal("asset-7", measurement.AssetUniqueID);
            Assert.Equal("9.3.0", measurement.FirmwareVersion);
            Assert.Equal("3.1.0", measurement.ApplicationVersion);
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1700000000).UtcDateTime, measurement.TrendData.Single().MeasurementCreatedOn);
            // 2.25 is AccelerationY, the highest of 1.5, 2.25 and 0.5.
            Assert.Equal("2.25", measurement.Value("OverallVibration"));
            Assert.Equal("3.5", measurement.Value("Bearing_x_Motor"));   // 0.5 + min(4, 3)
            Assert.Equal("1.25", measurement.Value("Bearing_y_Motor"));
            // z gives 1 + min(2.5, 3) = 3.5 and y gives 0.25 + min(1, 3) = 1.25, so the condition
            // is the highest axis, 3.5.
            Assert.Equal("3.5", measurement.Value("BearingCondition"));
            Assert.Equal("1480", measurement.Value("Speed"));
            Assert.Null(measurement.Value("LineFrequency"));              // -1: not measured
            // TimeIndexData { 1, 0, 1 } is joined into "101".
            Assert.Equal("101", measurement.Value("MotorOnOff"));
        }

        [Fact]
        public void Measurements_FirmwareBelow9_3_BearingConditionIsHighestKurtosisCappedAt35()
        {
            var sensorMeasurements = Measurements("9.2.0");
            // A CurrentY of 40 lies above the cap, so BearingCondition must come out as 35.
            // Firmware below 9.3 yields no per-axis bearing or peak-to-peak values.
            sensorMeasurements.Trends.Single().CurrentY = 40;

            var measurement = new MeasurementsMapperSmartSensor(new TestAppParameters())
                .Map(SdkUtilsTestData.Asset("9.2.0"), sensorMeasurements);

            Assert.Equal("35", measurement.Value("BearingCondition"));
            Assert.Null(measurement.Value("Bearing_x_Motor"));
            Assert.Null(measurement.Value("PeakToPeak_X_Motor"));
            Assert.NotNull(measurement.Value("RefDirection"));
        }

        [Fact]
        public void SensorConfig_TrendIntervalSecondsAndRangeToConfigDataAndBack()
        {
            // TrendInterval is in seconds, and the SensorMeasurementInterval feature is in
            // minutes: 3600 s gives one hour and a feature value of 60. AccSampRange 12 maps to
            // the ±16 range.
            var tagConfig = new SmartSensorTagConfig { TrendInterval = 3600, AccSampRange = 12, TagUptimeCount = 12 };
            var mapper = new SensorConfigMapperSmartSensor();

            var config = mapper.Map(tagConfig);

            Assert.Equal(TimeSpan.FromHours(1), config.MeasurementInterval);
            Assert.Equal(AccelerometerRange.SixTeen, config.Range);
            Assert.Equal(60d, config.Single(f => f.FeatureKey == "SensorMeasurementInterval").FeatureValue);

            config.MeasurementInterval = TimeSpan.FromMinutes(5);
            config.Range = AccelerometerRange.Two;
            // Writing back changes the same instance: 5 minutes becomes 300 s, range Two becomes
            // 3, and TagUptimeCount stays 12.
            var written = mapper.Map(config);

            Assert.Same(tagConfig, written);
            Assert.Equal(300, written.TrendInterval);
            Assert.Equal(3, written.AccSampRange);
            Assert.Equal(12, written.TagUptimeCount);
        }

        private static SmartSensorMeasurementsResponse Measurements(string firmwareVersion) => new SmartSensorMeasurementsResponse
        {
            FirmwareVersion = firmwareVersion,
            Trends = new[]
            {
                new SmartSensorTrend
                {
                    TimestampSeconds = 1700000000,
                    AccelerationX = 1.5f, AccelerationY = 2.25f, AccelerationZ = 0.5f,
                    CurrentX = 4, CurrentY = 1, CurrentZ = 2.5f,
                    Peak2PeakX = 0.5f, Peak2PeakY = 0.25f, Peak2PeakZ = 1,
                    LineFrequency = -1, RunningSpeed = 1480,
                    TimeIndexData = new[] { 1, 0, 1 }
                }
            }.ToList()
        };
    }
}
