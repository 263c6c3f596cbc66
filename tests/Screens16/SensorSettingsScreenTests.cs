using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Screens16
{
    /// <summary>
    /// The sensor settings the dashboard menu of a monitored asset opens as popups, answered as the user does.
    /// </summary>
    [Collection("AppTests")]
    public class SensorSettingsScreenTests : SensorScreenHost
    {
        public SensorSettingsScreenTests() : base("--FirmwareFolder", Firmware("1_2.7.1.bin"))
        {
        }

        /// <summary>A motor sensor that answers its configuration read (17 bytes, CRC at the end) and acknowledges writes.</summary>
        private static SimulatedDevice MotorSensor(string name)
        {
            var sensor = SensorJobs.SmartSensorJobTests.Sensor(name).Answer(Hex.ToBytes("21 42"), Hex.ToBytes("25 00 00")).Answer(Hex.ToBytes("21 4A"), Hex.ToBytes("22 00"));
            var config = new byte[17].Concat(new byte[] { (byte)(SensorUtils.ComputeChecksum(new byte[17]) >> 8), (byte)SensorUtils.ComputeChecksum(new byte[17]) }).ToArray();
            for (var n = 0; n < config.Length; n++)
                sensor.Answer(new byte[] { 0x22, 0x00, 0x00, 0x09, 0x00, (byte)n }, new byte[] { 0x23, 0x00, 0x00, 0x00 }.Concat(config.Skip(n).Take(16)).ToArray());
            return sensor;
        }

        /// <summary>The configuration the sensor was given: the frames written after the configuration write command.</summary>
        private static byte[] Config(SimulatedDevice sensor) => sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 4A"))).Skip(1).TakeWhile(w => w[0] != 0x24).SelectMany(f => f.Skip(4)).ToArray();

        /// <summary>Opens the dashboard of a motor asset monitored by the sensor, once the sensor is in range.</summary>
        private AssetDashboardViewModel Dashboard(SimulatedDevice sensor, string sensorId, string assetName)
        {
            RegisterSensor(sensorId, 1, "0");
            using (var client = Client())
                client.PostAsync(Url + "api/v3/assets", new StringContent($"{{\"uniqueID\":\"{Guid.NewGuid()}\",\"organizationID\":1,\"assetName\":\"{assetName}\",\"assetTypeID\":1,\"sensorTypeID\":1,\"sensorIdentifier\":\"{sensorId}\",\"firmWareVersion\":\"2.7.1\"}}",
                    Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            StartToAssetList();
            var list = (AssetListViewModel)Navigation.CurrentViewModel;
            Until(() => list.Assets.Any(a => a.AssetName == assetName));
            list.Commands["GoDashboard"].Execute(list.Assets.First(a => a.AssetName == assetName));
            var dashboard = Page<IAssetDashboardPage, AssetDashboardViewModel>();
            Until(() => dashboard.MenuItems != null && dashboard.Asset.SensorRange != SensorRange.OutOfRange);
            return dashboard;
        }

        /// <summary>Picks the item of the dashboard menu (or of one of its groups) that runs the action.</summary>
        private void Pick(AssetDashboardViewModel dashboard, DashboardMenuAction action)
        {
            Until(() => dashboard.MenuItems.SelectMany(i => new[] { i }.Concat(i.SubItems ?? Enumerable.Empty<DashboardMenuItem>())).Any(i => i.Action == action));
            dashboard.Commands["SelectMenuItem"].Execute(dashboard.MenuItems.SelectMany(i => new[] { i }.Concat(i.SubItems ?? Enumerable.Empty<DashboardMenuItem>())).First(i => i.Action == action));
        }

        [Fact]
        public void SetMeasurementInterval_WritesTheIntervalTheUserGaveToTheSensor()
        {
            var sensor = MotorSensor("S7C0000016101");
            try
            {
                var dashboard = Dashboard(sensor, "S7C000001-6101", "Motor 101");
                Pick(dashboard, DashboardMenuAction.SetMeasurementInterval);
                Answer("Measurement interval", "OK MeasurementInterval=02:00:00");
                Answer("Load measurement", "Skip");
                Assert.Equal(new byte[] { 0x20, 0x1C }, Config(sensor).Skip(11).Take(2));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
