using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.SensorJobs.SmartSensorJobTests;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// A SmartSensor pump sensor scanned, paired and commissioned to a new pump asset, then its measurements loaded from the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class SmartSensorPumpCommissionTests : SensorScreenHost
    {
        /// <summary>
        /// The firmware file's version, 2.7.1, is the one the simulated pump sensor runs.
        /// </summary>
        public SmartSensorPumpCommissionTests() : base("--FirmwareFolder", Firmware("2_2.7.1.bin"))
        {
        }

        /// <summary>The pump nameplate of firmware 2.1 on (little endian, CRC at the end): type, model, speed control, voltage, speed, frequency, current, power, blades, flow, pressure, fluid temperature, head.</summary>
        private static byte[] Nameplate()
        {
            // Type, one byte.
            var data = new List<byte> { 1 };
            // The model is padded with zeros and cut to exactly 20 bytes. "NPK 65-200" is 10
            // characters, followed by 10 zeros.
            data.AddRange(Encoding.ASCII.GetBytes("NPK 65-200").Concat(new byte[20]).Take(20));
            // Speed control, one byte.
            data.Add(0);
            // Voltage, speed, frequency, current and power, as five 4-byte floats. The page shows
            // the 400.
            foreach (var value in new[] { 400f, 2900f, 50f, 27.5f, 15f }) data.AddRange(BitConverter.GetBytes(value));
            // Blades, one byte.
            data.Add(6);
            // Flow, pressure, fluid temperature and head. The flow of 90 is the value the test
            // overrides with 95.
            foreach (var value in new[] { 90f, 10f, 80f, 32.5f }) data.AddRange(BitConverter.GetBytes(value));
            // The checksum covers the 58 bytes before it and is appended after them.
            return data.Concat(BitConverter.GetBytes(SensorUtils.ComputeChecksum(data.ToArray()))).ToArray();
        }

        /// <summary>A pump trend of firmware 2.5 on (76 bytes, little endian): time, RMS velocities, skin temperature, speeds, kurtosis, peak to peak, seven KPIs, sync data, time index, voltages, CRC.</summary>
        private static byte[] Trend(int timestamp)
        {
            // The trend starts with the 4-byte timestamp.
            var data = new List<byte>(BitConverter.GetBytes(timestamp));
            // Seven 2-byte values make 14 bytes.
            foreach (short value in new short[] { 100, 120, 90, 27000, 2950, 2955, 2960 }) data.AddRange(BitConverter.GetBytes(value));
            foreach (var value in new[] { 1f, 1.5f, 2f }) data.AddRange(BitConverter.GetBytes(value));
            foreach (short value in new short[] { 64, 64, 64 }) data.AddRange(BitConverter.GetBytes(value));
            foreach (var value in new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f }) data.AddRange(BitConverter.GetBytes(value));
            // This brings the total to 74 bytes, so the 76 of the summary leaves 2 bytes for the
            // checksum.
            data.AddRange(new byte[] { 0, 0, 0, 0xFF, 0xFF, 0xFF, 0, 0, 0, 0 });
            return data.Concat(BitConverter.GetBytes(SensorUtils.ComputeChecksum(data.ToArray()))).ToArray();
        }

        /// <summary>A pump sensor (firmware 2.7.1) that answers the commissioning reads, takes its nameplate and answers a measurement read with one trend.</summary>
        private static SimulatedDevice PumpSensor(string name, int timestamp)
        {
            // The cumulative block is answered together with its own checksum.
            var cumulative = new byte[] { 0x10, 0x27, 0x0C, 0x00 };
            // Chunk(16) cuts the 76-byte trend into five frames: four of 16 bytes and one of 12.
            var sensor = SensorJobs.SmartSensorJobTests.Sensor(name)
                .Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("21 22"), Hex.ToBytes("25 00 0C"))
                .Answer(Hex.ToBytes("22 00 80 08"), Frames(Nameplate()))
                .Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"))
                .Answer(Hex.ToBytes("21 29"), Hex.ToBytes("25 00 00 00"))
                .Answer(Hex.ToBytes("21 0A"), Hex.ToBytes("25 00 00"))
                .Answer(Hex.ToBytes("22 00 20 08"), Hex.ToBytes("23 00 00 00").Concat(cumulative).Concat(BitConverter.GetBytes(SensorUtils.ComputeChecksum(cumulative))).ToArray())
                .Answer(Hex.ToBytes("21 12"), Hex.ToBytes("25 00 01 00"))
                .Answer(Hex.ToBytes("22 00 40 08"), Trend(timestamp).Chunk(16).Select(chunk => Hex.ToBytes("23 00 00 00").Concat(chunk).ToArray()).ToArray()); // every frame of a trend carries its number
            // The configuration is 17 zero bytes plus their checksum.
            var config = new byte[17].Concat(BitConverter.GetBytes(SensorUtils.ComputeChecksum(new byte[17]))).ToArray();
            return SensorJobs.SmartSensorJobTests.AnswerConfiguration(sensor, config);
        }

        [Fact]
        public void AddAsset_PumpSensorIsCommissionedToAPumpWithItsNameplateAndItsMeasurementsLoad()
        {
            // Ten minutes in the past, so the trend carries a time before now.
            var measured = (int)DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds();
            var sensor = PumpSensor("P7C0000016301", measured);
            try
            {
                PostPlant("Riverside", 1);
                // The registered identifier has a dash that the advertised name lacks. The cloud
                // keeps the dashed form.
                RegisterSensor("P7C000001-6301", 2, "0");
                PairFromAddAssetScan("P7C0000016301");
                CompleteAssetInfo("Pump 6301", "NPK-6301");
                CompleteMounting("FlangeMount", "Top", "Portrait");
                var nameplate = Page<ISetNameplatePage, SetNameplateViewModel>();
                Until(() => nameplate.NameplateList != null);
                // The model shows without its zero padding, the voltage comes from the first
                // float, and the type shows as text.
                Assert.Equal(("NPK 65-200", "400", "Channel impeller"), (nameplate.NameplateList.First(p => p.PropertyType == "PumpModel").PrimaryValue,
                    nameplate.NameplateList.First(p => p.PropertyType == "Pump_Voltage").PrimaryValue, nameplate.NameplateList.First(p => p.PropertyType == "PumpType").PrimaryValue));
                // The page must not offer PumpApplication.
                Assert.DoesNotContain(nameplate.NameplateList, p => p.PropertyType == "PumpApplication");
                // The sensor gave 90. The cloud has to store the edited 95, not the value read.
                nameplate.NameplateList.First(p => p.PropertyType == "Pump_RatedFlowQ").PrimaryValue = "95";
                nameplate.Commands["Done"].Execute(null);
                nameplate.Commands["Done"].Execute(null);
                Answer("Optional nameplate values", "2");
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump 6301");
                Assert.Equal(("P7C000001-6301", "95", "FlangeMount"), ((string)asset["sensor"]["sensorIdentifier"],
                    (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "Pump_RatedFlowQ")["assetPropertyValue"],
                    (string)asset["assetProperties"].Single(p => (string)p["assetPropertyType"] == "AssetMountingType")["assetPropertyValue"]));
                // Loading waits until the dashboard no longer sees the sensor out of range.
                Until(() => dashboard.MenuItems != null && dashboard.Asset.SensorRange != DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorRange.OutOfRange, 60);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var health = (IEnumerable<DashboardDataField>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.HealthParameter).DataSource;
                Until(() => health.ToList().Any(f => f.Name == "Pump temperature" && f.Value as string == "25.54441"), 60); // the skin temperature the trend gave
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
