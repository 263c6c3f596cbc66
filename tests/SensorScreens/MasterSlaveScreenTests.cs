using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// A pump sensor synchronized from its asset's dashboard to the motor sensor of another asset picked in the scan.
    /// </summary>
    [Collection("AppTests")]
    public class MasterSlaveScreenTests : SensorScreenHost
    {
        private static readonly string Firmwares = Firmware("1_2.7.1.bin");

        /// <summary>
        /// A type 2 file at the same version, matching the pump sensor's type 2.
        /// </summary>
        public MasterSlaveScreenTests() : base("--FirmwareFolder", Firmwares) => System.IO.File.WriteAllBytes(System.IO.Path.Combine(Firmwares, "2_2.7.1.bin"), new byte[16]);

        /// <summary>
        /// Each sensor answers 0x85, 0x65, 0x63 and 0x8A; 0x8A is the sync write checked in the
        /// test.
        /// </summary>
        private static SimulatedDevice Sensor(string name) => SensorJobs.SmartSensorJobTests.Sensor(name).Answer(Hex.ToBytes("85"), Hex.ToBytes("80 00"))
            .Answer(Hex.ToBytes("65"), Hex.ToBytes("64 00")).Answer(Hex.ToBytes("63"), Hex.ToBytes("64 00 01 02 03 04 05 06 07 08")).Answer(Hex.ToBytes("8A"), Hex.ToBytes("80 00"));

        private void PostMonitoredAsset(string name, string sensorId, int sensorTypeId)
        {
            // The sensor is registered before the asset that names it is posted.
            RegisterSensor(sensorId, sensorTypeId, "0");
            using (var client = Client())
                client.PostAsync(Url + "api/v3/assets", new StringContent($"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"{name}\",\"assetTypeID\":{sensorTypeId},\"sensorTypeID\":{sensorTypeId},\"sensorIdentifier\":\"{sensorId}\",\"firmWareVersion\":\"2.7.1\"}}",
                    Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        [Fact]
        public void SetMasterSlaveSync_MotorPickedInTheScan_PumpSensorGetsTheMotorsMacAndTheCloudKeepsTheMaster()
        {
            var pump = Sensor("P7C0000016201");
            var motor = Sensor("S7C0000016202");
            try
            {
                PostMonitoredAsset("Pump 201", "P7C000001-6201", 2);
                PostMonitoredAsset("Motor 202", "S7C000001-6202", 1);
                StartToAssetList();
                var list = (AssetListViewModel)Navigation.CurrentViewModel;
                Until(() => list.Assets.Any(a => a.AssetName == "Pump 201"));
                list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == "Pump 201"));
                var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
                // The sync action may sit in a sub-item, so both levels are searched. The sensor
                // must also be in range before the action is used.
                Until(() => dashboard.MenuItems != null && dashboard.Asset.SensorRange != SensorRange.OutOfRange
                    && dashboard.MenuItems.SelectMany(i => new[] { i }.Concat(i.SubItems ?? Enumerable.Empty<DashboardMenuItem>())).Any(i => i.Action == DashboardMenuAction.SetMasterSlaveSync));
                dashboard.Commands["SelectMenuItem"].Execute(dashboard.MenuItems.SelectMany(i => new[] { i }.Concat(i.SubItems ?? Enumerable.Empty<DashboardMenuItem>())).First(i => i.Action == DashboardMenuAction.SetMasterSlaveSync));
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name == "S7C000001-6202"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name == "S7C000001-6202"));
                // The pump's write is awaited, after which each sensor must hold exactly one 0x8A
                // frame.
                Until(() => pump.Written.Any(w => w[0] == 0x8A));
                Assert.Equal(Hex.ToBytes("8A 01 01"), motor.Written.Single(w => w[0] == 0x8A).Take(3));
                Assert.Equal(Hex.ToBytes("8A 01 00"), pump.Written.Single(w => w[0] == 0x8A).Take(3));
                // The pump frame's bytes from index 7 onward are compared as fixed values.
                Assert.Equal(Hex.ToBytes("02 62 01 00 00 7C"), pump.Written.Single(w => w[0] == 0x8A).Skip(7));
                // The features list and the feature itself may be missing until the cloud records
                // the master, so this yields null while waiting.
                Func<string> kept = () => (string)Cloud("api/v1/Assets").Single(a => (string)a["assetName"] == "Pump 201")["sensor"]["features"]?
                    .SingleOrDefault(f => (string)f["featureKey"] == "MasterMotorSensorIdentifier")?["featureValue"];
                Until(() => kept() == "S7C000001-6202");
            }
            finally
            {
                BleSimulation.Remove(pump);
                BleSimulation.Remove(motor);
            }
        }
    }
}
