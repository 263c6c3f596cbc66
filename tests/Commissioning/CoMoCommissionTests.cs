using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.CoMo.CoMoDevices;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// CoMo sensors (motor, pump, OG) scanned, paired and commissioned to a new asset of the type their profile names.
    /// </summary>
    [Collection("AppTests")]
    public class CoMoCommissionTests : SensorScreenHost
    {
        /// <summary>
        /// Folder holding the 5.7.0 firmware file that the motor and pump simulations report. Both
        /// are registered as sensor type 5, which leads the file name, as the type does in the
        /// other commissioning tests.
        /// </summary>
        private static readonly string Firmwares = Firmware("5_5.7.0.bin");

        /// <summary>
        /// Adds a 16-byte file for sensor type 10 at 1.2.0 to the same folder. That is the type the
        /// OG is registered with and the version it reports.
        /// </summary>
        public CoMoCommissionTests() : base("--FirmwareFolder", Firmwares) => System.IO.File.WriteAllBytes(System.IO.Path.Combine(Firmwares, "10_1.2.0.bin"), new byte[16]);

        /// <summary>A motor trend of firmware 5.7.0 (563 bytes): time, vibration KPIs (RMS velocity first), speed, skin temperature, CRC.</summary>
        private static byte[] MotorTrend(uint time, float speed, float skinTemperature)
        {
            // Layout by offset: time 0–3, first KPI 6–7, speed 542–545, skin temperature 554–555,
            // CRC 561–562. Every other byte stays zero.
            var trend = new byte[563];
            BitConverter.GetBytes(time).CopyTo(trend, 0);
            BitConverter.GetBytes((Half)1.5f).CopyTo(trend, 6);
            BitConverter.GetBytes(speed).CopyTo(trend, 542);
            // 41.5 is exact as a Half, so the dashboard can show the string "41.5" that the test
            // waits for.
            BitConverter.GetBytes((Half)skinTemperature).CopyTo(trend, 554);
            // The checksum covers bytes 0–560 and must fit the last two bytes (561 + 2 = 563). A
            // wider checksum would overrun the array.
            BitConverter.GetBytes(CoMoSensorUtils.ComputeChecksum(trend.Take(561).ToArray())).CopyTo(trend, 561);
            return trend;
        }

        /// <summary>A CoMo motor sensor (firmware 5.7.0) that authenticates, takes the time, holds a nameplate, takes a new one and answers a measurement read with one trend.</summary>
        private static SimulatedDevice MotorSensor(string name, uint timestamp)
        {
            // Only configuration 1 is filled. Its Speed 1488 is the value the nameplate page is
            // asserted to show.
            var nameplate = new CoMoMotorNameplate
            {
                MotorName = "M3BP 280", SerialNumber = "3GZF-280", MotorType = MotorType.Induction, DsBearing = "6316", NdsBearing = "6313",
                MotorConfig1 = new CoMoMotorConfiguration { Power = 90, LineFrequency = 50, Voltage = 400, Current = 155, Speed = 1488, PowerFactor = 0.87f },
                MotorConfig2 = new CoMoMotorConfiguration(), MotorConfig3 = new CoMoMotorConfiguration()
            };
            return SensorJobs.CoMoJobTests.Sensor(name).WithFirmware("5.7.0")
                .Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoMotorEncoder.EncodeNameplate(nameplate)))
                .Answer(new byte[] { 0x12, 0x00 }, Ack)
                .Answer(new byte[] { 0x43, 0x00 }, Frames(BitConverter.GetBytes(3.3f)))
                .Answer(new byte[] { 0x03, 0x00, 0, 0, 0, 0 }, Frames(MotorTrend(timestamp, 1488f, 41.5f), 180))
                .Answer(new byte[] { 0x03, 0x00 }, Frames(Config()));
        }

        /// <summary>A pump trend of firmware 5.7.0 (591 bytes): time, vibration KPIs, RMS velocities (half), skin temperature (half), running speed, seven KPIs (half), time index, data health, CRC.</summary>
        private static byte[] PumpTrend(uint time, float speed, float skinTemperature)
        {
            // Layout by offset: time 0–3, a KPI of 2.5 at 556–557, skin temperature 564–565,
            // running speed 566–569, CRC 589–590 (589 + 2 = 591).
            var trend = new byte[591];
            BitConverter.GetBytes(time).CopyTo(trend, 0);
            BitConverter.GetBytes((Half)2.5f).CopyTo(trend, 556);
            BitConverter.GetBytes((Half)skinTemperature).CopyTo(trend, 564);
            // 2950 is the "Running speed" the pump test waits for on the dashboard.
            BitConverter.GetBytes(speed).CopyTo(trend, 566);
            BitConverter.GetBytes(CoMoSensorUtils.ComputeChecksum(trend.Take(589).ToArray())).CopyTo(trend, 589);
            return trend;
        }

        /// <summary>A CoMo pump sensor (firmware 5.7.0), answering as the motor sensor does with a pump nameplate and trend.</summary>
        private static SimulatedDevice PumpSensor(string name, uint timestamp)
        {
            // The test edits only the rated flow. So the "Wastewater / Recycling" and
            // "Centrifugal" shown on the page and the asset's "Water" fluid type all come from
            // this nameplate.
            var nameplate = new CoMoPumpNameplate
            {
                Model = "NB 65-200", Type = PumpType.Centrifugal, MotorSpeedControl = SpeedControlType.Fixed, Voltage = 400, Speed = 2950, Frequency = 50, Current = 30, Power = 15,
                PumpApplication = PumpApplication.Wastewater, DeBearingNumber = "6309", NdeBearingNumber = "6307", ImpellerType = ImpellerType.Channel, FluidType = FluidType.Water,
                RatedPumpSpeed = 2900, RatedPumpFlow = 55.5f, RatedPumpDifferentialHead = 32
            };
            // Unlike the motor encoder, the pump encoder also takes the firmware version.
            return SensorJobs.CoMoJobTests.Sensor(name, 2).WithFirmware("5.7.0")
                .Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoPumpEncoder.EncodeNameplate(nameplate, "5.7.0")))
                .Answer(new byte[] { 0x12, 0x00 }, Ack)
                .Answer(new byte[] { 0x43, 0x00 }, Frames(BitConverter.GetBytes(3.3f)))
                .Answer(new byte[] { 0x03, 0x00, 0, 0, 0, 0 }, Frames(PumpTrend(timestamp, 2950f, 38.5f), 180))
                .Answer(new byte[] { 0x03, 0x00 }, Frames(Config()));
        }

        /// <summary>A CoMo OG sensor (firmware 1.2.0) that also answers its WirelessHART settings and takes its measurement schedule.</summary>
        private static SimulatedDevice OGSensor(string name) => SensorJobs.CoMoJobTests.Sensor(name, 0, 3).WithFirmware("1.2.0")
            .Answer(new byte[] { 0x23, 0x00 }, Frames(new byte[] { 0x00, 0x1B, 0x1E, 0xF9, 0x81, 0x26 }))
            .Answer(new byte[] { 0x23, 0x02 }, Frames(new byte[] { 0x39, 0x05 }))
            .Answer(new byte[] { 0x23, 0x03 }, Frames(new byte[16]))
            .Answer(new byte[] { 0x23, 0x04 }, Frames(System.Text.Encoding.ASCII.GetBytes("WIMON-TAG-01").Concat(new byte[20]).ToArray()))
            .Answer(new byte[] { 0x62, 0x01 }, Ack)
            .Answer(new byte[] { 0x03, 0x00 }, Frames(Config()));

        /// <summary>The CoMo configuration (31 bytes): RMS thresholds, sampling frequencies, advertising, trend interval 60 min, CRC.</summary>
        private static byte[] Config()
        {
            // 29 bytes plus a 2-byte CRC make the 31 bytes. Bytes 27–28 hold the trend interval of
            // 60 and all others are zero.
            var config = new byte[29];
            BitConverter.GetBytes((ushort)60).CopyTo(config, 27);
            return config.Concat(BitConverter.GetBytes(CoMoSensorUtils.ComputeChecksum(config))).ToArray();
        }

        /// <summary>From the scan to the dashboard: pairs the sensor, fills the info page, picks the configuration profile, sets the mounting and nameplate pages as given.</summary>
        private AssetDashboardViewModel Commission(string sensorId, int sensorTypeId, string assetName, string profile, Action<SetNameplateViewModel> nameplatePage)
        {
            PostPlant("Riverside", 1);
            RegisterSensor(sensorId, sensorTypeId, "0");
            PairFromAddAssetScan(sensorId);
            // A null profile skips the configuration profile popup; the OG test passes null.
            if (profile != null)
                Answer("Configuration profile", profile, 60);
            CompleteAssetInfo(assetName, "SN-" + sensorId);
            // A null callback skips both the mounting and the nameplate pages, so the OG asset
            // gets neither.
            if (nameplatePage != null)
            {
                CompleteMounting("FootMount", "Left", "Landscape");
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                // The list is filled later. The callback reads and edits it, so it must exist
                // first.
                Until(() => nameplate.NameplateList != null);
                // Edits made here before Done are the ones the cloud asset is checked for.
                nameplatePage(nameplate);
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Optional nameplate values", "2");
            }
            Answer("Asset added", "Done", 60);
            return Page<IAssetDashboardPage, AssetDashboardViewModel>();
        }

        [Fact]
        public void AddAsset_CoMoMotorIsCommissionedToAMotorWithItsNameplateAndItsMeasurementsLoad()
        {
            // Trend time ten minutes before now, as Unix seconds in a uint.
            var sensor = MotorSensor("CoMo-M-6401", (uint)DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds());
            // Added before pairing so the scan finds it. It is removed in finally so later tests
            // in the shared collection never see it.
            BleSimulation.Add(sensor);
            try
            {
                // Sensor type 5 with profile "1" becomes asset type 1. With profile "2" the pump
                // test gets asset type 2.
                var dashboard = Commission("CoMo-M-6401", 5, "CoMo motor 6401", "1", nameplate =>
                {
                    Assert.Equal("1488", nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_Speed").PrimaryValue);
                    // 6320 replaces the nameplate's 6316, so the cloud value proves the page edit
                    // was saved.
                    nameplate.NameplateList.First(p => p.PropertyType == "Nameplate_DSBearing").PrimaryValue = "6320";
                });
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "CoMo motor 6401");
                Assert.Equal(("CoMo-M-6401", 1, "6320"), ((string)asset["sensor"]["sensorIdentifier"], (int)asset["assetType"]["assetTypeID"],
                    (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "Nameplate_DSBearing")["assetPropertyValue"]));
                // Measurements are loaded only once the menu exists and the sensor range is no
                // longer OutOfRange.
                Until(() => dashboard.MenuItems != null && dashboard.Asset.SensorRange != DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorRange.OutOfRange, 60);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var health = (IEnumerable<DashboardDataField>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.HealthParameter).DataSource;
                Until(() => health.ToList().Any(f => f.Name == "Skin temperature" && f.Value as string == "41.5"), 60);
                var kpi = Cloud($"Measurement/Value?assetID={(int)asset["assetID"]}&measurementTypes=MagneticFluxIntermediateKPI").Single()["measurements"].Single();
                Assert.Equal(126, Convert.FromBase64String((string)kpi["measurementValue"]).Length); // the KPI's bytes, as Base64
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void AddAsset_CoMoPumpIsCommissionedToAPumpWithTheNameplatePropertiesItsFirmwareSupports()
        {
            var sensor = PumpSensor("CoMo-P-6402", (uint)DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds());
            BleSimulation.Add(sensor);
            try
            {
                // Same sensor type 5 as the motor; profile "2" makes the asset a pump.
                var dashboard = Commission("CoMo-P-6402", 5, "CoMo pump 6402", "2", nameplate =>
                {
                    Assert.Equal(("Wastewater / Recycling", "Centrifugal"), (nameplate.NameplateList.First(p => p.PropertyType == "PumpApplication").PrimaryValue,
                        nameplate.NameplateList.First(p => p.PropertyType == "PumpType_FW55x").PrimaryValue));
                    // 60 replaces the nameplate's 55.5 rated flow.
                    nameplate.NameplateList.First(p => p.PropertyType == "Pump_RatedFlowQ").PrimaryValue = "60";
                });
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "CoMo pump 6402");
                Assert.Equal((2, "60", "Water"), ((int)asset["assetType"]["assetTypeID"], (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "Pump_RatedFlowQ")["assetPropertyValue"],
                    (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "Pump_FluidType")["assetPropertyValue"]));
                Until(() => dashboard.MenuItems != null && dashboard.Asset.SensorRange != DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorRange.OutOfRange, 60);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var operational = (IEnumerable<DashboardDataField>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.OperationalParameter).DataSource;
                Until(() => operational.ToList().Any(f => f.Name == "Running speed" && f.Value as string == "2950"), 60);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public void AddAsset_CoMoOGIsCommissionedToAWimonWithoutNameplatePages()
        {
            var sensor = OGSensor("CoMo-OG-6403");
            BleSimulation.Add(sensor);
            try
            {
                // Sensor type 10, no profile and no nameplate pages; the cloud asset type is 11.
                var dashboard = Commission("CoMo-OG-6403", 10, "Wimon 6403", null, null);
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Wimon 6403");
                Assert.Equal(("CoMo-OG-6403", 11), ((string)asset["sensor"]["sensorIdentifier"], (int)asset["assetType"]["assetTypeID"]));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
