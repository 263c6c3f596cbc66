using System;
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The menu's sensor firmware update: the scanned sensor tells its firmware, the cloud offers a newer file, the update page opens.
    /// </summary>
    [Collection("AppTests")]
    public class FirmwareUpdateScreenTests : SensorScreenHost
    {
        /// <summary>
        /// The type 1 file at 2.7.1, the version the sensor runs.
        /// </summary>
        private static readonly string Folder = Firmware("1_2.7.1.bin");

        public FirmwareUpdateScreenTests() : base("--FirmwareFolder", Folder)
        {
            // 0x50 0x4B 0x05 0x06 plus 18 zero bytes make the 22-byte end record of an empty zip.
            // The test stops at the download, so the contents do not matter.
            File.WriteAllBytes(Path.Combine(Folder, "1_2.8.0.zip"), new byte[] { 0x50, 0x4B, 0x05, 0x06 }.Concat(new byte[18]).ToArray());
        }

        [Fact]
        public void UpdateFirmware_SensorWithOlderFirmware_OpensTheUpdatePageAndLoadsTheCloudsFile()
        {
            var sensor = SensorJobs.SmartSensorJobTests.Sensor("S7C0000016005");
            try
            {
                RegisterSensor("S7C000001-6005", 1, "0");
                StartToAssetList();
                Menu("UpdateFirmware");
                Answer("Update sensor firmware", "Ok");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                // The scan may list the dashed name, so names are compared without dashes.
                Until(() => scan.NearbyDevices.Any(d => d.Name.Replace("-", "") == "S7C0000016005"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name.Replace("-", "") == "S7C0000016005"));
                Until(() => Navigation.CurrentPage == typeof(IFirmwareUpdatePage), 60);
                Until(() => Screen().Contains("... Downloading the firmware file"));
                // Shows the update path did send this request to the sensor before downloading.
                Assert.Contains(sensor.Written, w => w.Take(4).SequenceEqual(new byte[] { 0x22, 0x00, 0xE0, 0x08 }));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
