using System;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.SensorScreens;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Commissioning
{
    /// <summary>
    /// An ECM drive commissioned to a new asset with the nameplate it holds, and its data record loaded on the dashboard.
    /// </summary>
    [Collection("AppTests")]
    public class EcmDriveCommissionTests : SensorScreenHost
    {
        // drive id 0x1234, software 0x00CB (2.03), power unit 0 (kW), rating 7.50, serial, 50 Hz, 400 V, 16.5 A, 1450 rpm, "PUMP 7"
        private static readonly string Nameplate = "1234" + "00CB" + "00" + "00" + "02EE" + "000C" + "0D80" + "004E" + "0385"
            + "0032" + "0190" + "00A5" + "05AA" + new string('0', 16) + string.Concat("PUMP 7".Select(c => ((int)c).ToString("X2"))).PadRight(64, '0');

        public EcmDriveCommissionTests() : base("--FirmwareFolder", Firmware("7_2.03.bin"))
        {
        }

        /// <summary>A drive as it advertises ("DRV serial ECM" + checksum), answering its nameplate, clock and one data record (ASCII frames).</summary>
        private static SimulatedDevice Drive(string serial, uint measured)
        {
            var head = Encoding.ASCII.GetBytes("DRV " + serial + "ECM");
            byte checksum = 8;
            foreach (var c in BitConverter.ToString(head).Replace("-", string.Empty)) checksum += (byte)c;
            var drive = new SimulatedDevice(Guid.NewGuid(), "DRAVEVIO ECM")
                .Advertise(AdvertisementRecordType.CompleteLocalName, head.Concat(Encoding.ASCII.GetBytes(checksum.ToString("X2"))).ToArray());
            drive.AddService(Guid.Parse("49535343-FE7D-4AE5-8FA9-9FAFD205E455")).AddCharacteristic(Guid.Parse("49535343-1E4D-4BD9-BA61-23C647249616"), false, true, true);
            for (var i = 0; i < 4; i++)
                drive.Answer(Frame('$', "D0", i.ToString("X2")), Frame('%', "D0", i.ToString("X2") + Nameplate.Substring(i * 32, 32)));
            // record: time, drive 45 °C, board 35 °C, ripple 5, inputs 3, DC bus 550 V, speed 21600/60, 400 V, 50.0 A, 50 N·m, 7.50 kW, running
            var record = (measured.ToString("X8") + "2D" + "23" + "05" + "03" + "0226" + "5460" + "0190" + "01F4" + "0032" + "02EE" + "01" + "00").PadRight(56, '0');
            drive.Answer(Encoding.ASCII.GetBytes("$55D1"), Frame('%', "D1", ""))
                .Answer(Encoding.ASCII.GetBytes("$55D2"), Frame('%', "D2", "0001"))
                .Answer(Encoding.ASCII.GetBytes("$55D3000100"), Frame('%', "D3", "000100" + record.Substring(0, 28)))
                .Answer(Encoding.ASCII.GetBytes("$55D3000101"), Frame('%', "D3", "000101" + record.Substring(28)));
            BleSimulation.Add(drive);
            return drive;
        }

        /// <summary>ASCII frame: start, address "55", command, data, checksum (255 - sum of address, command and data, as 2 hex digits), CR.</summary>
        private static byte[] Frame(char start, string command, string data)
        {
            var sum = ("55" + command + data).Sum(c => c) % 256;
            return Encoding.ASCII.GetBytes(start + "55" + command + data + (255 - sum).ToString("X2") + "\r");
        }

        [Fact]
        public void AddAsset_DriveIsCommissionedWithTheNameplateItHoldsAndItsRecordReachesTheCloud()
        {
            var drive = Drive("12345678931", (uint)DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds());
            try
            {
                PostPlant("Riverside", 1);
                RegisterSensor("12345678931", 7, "0");
                PairFromAddAssetScan("12345678931");
                CompleteAssetInfo("Drive 7", "12345678931");
                Answer("Asset added", "Done", 60);
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                var asset = Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Drive 7");
                var properties = asset["assetProperties"].ToDictionary(p => (string)p["assetPropertyType"], p => (string)p["assetPropertyValue"]);
                Assert.Equal(("12345678931", 8, "2.03", "400", "PUMP 7"), ((string)asset["sensor"]["sensorIdentifier"], (int)asset["assetType"]["assetTypeID"],
                    (string)asset["sensor"]["firmwareVersion"], properties["ECM_RatedVoltage"], properties["ECM_Descriptor"]));

                Until(() => dashboard.MenuItems != null);
                dashboard.Commands["LoadMeasurement"].Execute(null);
                var path = $"Measurement/Value?assetID={dashboard.Asset.AssetID}&measurementTypes=DriveModuleTemperature,MotorPower,OutputCurrent&from=2000-01-01&to=2100-01-01";
                Until(() => Cloud(path).Count == 3 && Cloud(path).All(t => t["measurements"].Any()), 60);
                var values = Cloud(path).ToDictionary(t => (string)t["measurementTypeCode"], t => double.Parse((string)t["measurements"][0]["measurementValue"], System.Globalization.CultureInfo.InvariantCulture));
                Assert.Equal((45.0, 7.5, 50.0), (values["DriveModuleTemperature"], values["MotorPower"], values["OutputCurrent"]));
            }
            finally
            {
                BleSimulation.Remove(drive);
            }
        }
    }
}
