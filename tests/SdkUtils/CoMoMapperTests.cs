using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.SdkUtils.SdkUtilsTestData;

namespace DRAVEVIO.Connectivity.SDK.Tests.SdkUtils
{
    public class CoMoMapperTests
    {
        [Fact]
        public void Nameplate_DecodedFromSensorBytesToAssetPropertiesAndBack()
        {
            var frame = new Frame().Text("M3BP 315 SMC 4", 40).Text("3GZF500730-123", 20)
                .Raw(0b0010_0101) // synchronous, config 1, retrofit
                .Float(110, 50, 690, 112, 1485, 0.5f, 90, 60, 400, 160, 1480, 0.75f, 0, 0, 0, 0, 0, 0)
                .Text("6316", 10).Float(3, 5, 2).Text("6313", 10).Float(3, 5, 4);
            // The checksum covers every byte before it and is appended last.
            frame.UInt16(CoMoSensorUtils.ComputeChecksum(frame.Bytes.ToArray()));
            var sensorNameplate = CoMoMotorDecoder.BuildNameplate(frame.Bytes.ToArray());
            var mapper = new NameplateMapperCoMoMotor();

            var nameplate = mapper.Map(sensorNameplate);

            // The properties take config 1's values (690 V, 1485), not config 2's.
            Assert.Equal("690", nameplate.Property("Nameplate_Voltage"));
            Assert.Equal("1485", nameplate.Property("Nameplate_Speed"));
            Assert.Equal("Synchronous", nameplate.Property("ShaftRotationType"));
            Assert.Equal("6316", nameplate.Property("Nameplate_DSBearing"));

            nameplate.SetProperty("Nameplate_Current", "118.5");
            nameplate.SetProperty("ShaftRotationType", "Induction");
            // Only current and rotation type were changed. Mapping back writes the current into
            // config 1 and keeps the rest as decoded, such as config 2's 400 V.
            var written = mapper.Map(nameplate);

            Assert.Equal(118.5f, written.MotorConfig1.Current);
            Assert.Equal(400f, written.MotorConfig2.Voltage);
            Assert.Equal(MotorType.Induction, written.MotorType);
        }

        [Fact]
        public void Measurements_DecodedTrendOfFirmware5_3_3_ScalesPeakToPeakAndBuildsBearingKpis()
        {
            var frame = new Frame().UInt32(1700000000)
                .Float(2, 1, 3)          // RMS velocity y, x, z
                .Float(5, 2, 0.5f)       // kurtosis (current) y, x, z
                .Float(36.5f, -1, 1485)  // skin temperature, line frequency (not measured), speed
                .Int16(1024, 2048, -512) // peak to peak x, y, z in 1/2048 g
                .UInt16(3).UInt16(4)     // broken rotor, eccentricity
                .Raw(0x80, 0x00, 0x01);  // time index
            // Kept to compare with the decimal text the measurement stores.
            var crc = CoMoSensorUtils.ComputeChecksum(frame.Bytes.ToArray());
            frame.UInt16(crc);
            var trend = CoMoMotorDecoder.BuildTrend(frame.Bytes.ToArray(), "5.3.3");

            var measurement = new MeasurementsMapperCoMoMotor(new TestAppParameters())
                .Map(Asset(null), new CoMoMotorMeasurementsResponse { FirmwareVersion = "5.3.3", Trends = new[] { trend } });

            Assert.Equal("5.3.3", measurement.FirmwareVersion);
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1700000000).UtcDateTime, measurement.TrendData.Single().MeasurementCreatedOn);
            // Acc_x takes the x value of the RMS velocity triple, which is the second one (1).
            Assert.Equal("1", measurement.Value("Acc_x"));
            Assert.Equal("3", measurement.Value("OverallVibration"));
            // Peak to peak is counted in 1/2048 g, so 1024 / 2048 = 0.5 and -512 / 2048 = -0.25.
            Assert.Equal("0.5", measurement.Value("PeakToPeak_X_Motor"));
            Assert.Equal("-0.25", measurement.Value("PeakToPeak_Z_Motor"));
            Assert.Equal("2.5", measurement.Value("Bearing_x_Motor"));   // 0.5 + min(2, 3)
            Assert.Equal("4", measurement.Value("Bearing_y_Motor"));     // 1 + min(5, 3)
            Assert.Equal("4", measurement.Value("BearingCondition"));
            Assert.Equal("3", measurement.Value("BrokenBar"));
            // A line frequency of -1 means not measured and yields no value at all.
            Assert.Null(measurement.Value("LineFrequency"));
            // The time-index bytes 0x80, 0x00, 0x01 as 24 bits, most significant first.
            Assert.Equal("100000000000000000000001", measurement.Value("MotorOnOff"));
            Assert.Equal(crc.ToString(), measurement.Value("Checksum"));
        }

        [Fact]
        public void SensorConfig_TrendIntervalInMinutesBothWays()
        {
            var tagConfig = new CoMoTagConfig { TrendInterval = 30, AccSampFreq = 6.4f };
            var mapper = new SensorConfigMapperCoMo();

            var config = mapper.Map(tagConfig);
            // TrendInterval counts minutes, so 30 becomes half an hour.
            Assert.Equal(TimeSpan.FromMinutes(30), config.MeasurementInterval);

            config.MeasurementInterval = TimeSpan.FromHours(2);
            // Two hours map back to 120 minutes. AccSampFreq is not carried by the config and
            // stays 6.4.
            Assert.Equal(120, mapper.Map(config).TrendInterval);
            Assert.Equal(6.4f, tagConfig.AccSampFreq);
        }

        [Fact]
        public void WirelessHart_JoinKeyOnlyWhenAskedAndNetworkIdBackToSensorWord()
        {
            var settings = new CoMoOGWirelessHartSettings { NetworkID = 1229, NetworkJoinKey = "00112233445566778899AABBCCDDEEFF", NetworkTagName = "PUMP-7" };
            var mapper = new WHSettingsMapperCoMoOG();

            // false leaves the join key out of the editable copy. true gives the features sent to
            // the cloud.
            var forEditing = mapper.Map(settings, false);
            var forCloud = mapper.Map(settings, true);

            Assert.Equal(1229d, forEditing.WHNetworkID);
            Assert.Null(forEditing.WHNetworkJoinKey);
            Assert.Equal(3, forCloud.Count(WirelessHartSensorFeatures.IsWirelessHartFeature));

            forEditing.WHNetworkID = 4000;
            var written = mapper.Map(forEditing);
            // The network ID goes from a double back to the sensor's 16-bit word.
            Assert.Equal((ushort)4000, written.NetworkID);
            Assert.Equal("PUMP-7", written.NetworkTagName);
            // The editing copy held no join key, so none is written back.
            Assert.Null(written.NetworkJoinKey);
        }

        [Fact]
        public void RawData_StatusSaysWhyNothingWasCollectedAndValueCarriesTheBytes()
        {
            var factory = new RawDataFactoryBase();
            // From the shared test data: sensor "S7C0000000007", asset ID 7.
            var asset = Asset("5.3.3");

            var lost = factory.BuildRawDataResult(asset, false, true, null, null);
            var collected = factory.BuildRawDataResult(asset, true, false, new byte[] { 1, 2, 3 }, null);

            Assert.Null(lost.RawDataValue);
            Assert.Equal(3, lost.RawDataStatus.Features.Single(f => f.FeatureKey == "RawDataCollectionRequest").FeatureValue);
            Assert.Equal(3, lost.RawDataStatus.Features.Single(f => f.FeatureKey == "RawDataCollectionResponseMessage").FeatureValue); // ConnectionFailed
            Assert.Equal("S7C0000000007", lost.RawDataStatus.SensorIdentifier);
            Assert.Equal(0, collected.RawDataStatus.Features.Single(f => f.FeatureKey == "RawDataCollectionResponseMessage").FeatureValue);
            // The bytes 1, 2, 3 are carried as their Base64 text, "AQID".
            Assert.Equal("AQID", collected.RawDataValue.Values.Single().Value);
            Assert.Equal(7, collected.RawDataValue.AssetID);
        }
    }
}
