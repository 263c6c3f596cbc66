using System;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.OtherSensors;
using DRAVEVIO.Connectivity.SDK.Tests.SensorJobs;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Newtonsoft.Json.Linq;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.CoMo.CoMoDevices;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The menu's firmware update of a CoMo sensor: it restarts into its DFU bootloader, takes the cloud's zip and comes back with the new version.
    /// </summary>
    [Collection("AppTests")]
    public class DfuScreenTests : SensorScreenHost
    {
        /// <summary>
        /// The application image inside the served zip; it must arrive unchanged at the bootloader.
        /// </summary>
        private static readonly byte[] Application = DfuTests.Bytes(6000, 16);
        private static readonly Guid ControlPoint = Guid.Parse("8ec90001-f315-4f60-9fb8-838830daea50"), Packet = Guid.Parse("8ec90002-f315-4f60-9fb8-838830daea50"),
            Buttonless = Guid.Parse("8ec90003-f315-4f60-9fb8-838830daea50");

        /// <summary>
        /// The file name carries the sensor type registered below (5) and the version the sensor
        /// reports after the update.
        /// </summary>
        public DfuScreenTests() : base("--FirmwareFolder", Firmware("5_5.8.0.zip", DfuTests.Zip(DfuTests.Bytes(141, 17), Application)))
        {
        }

        [Fact]
        public void UpdateFirmware_CoMoSensor_GetsTheCloudsZipThroughItsBootloaderAndEndsInTheSuccessPopup()
        {
            var bootloader = new DfuTests.Bootloader();
            // The 0x03 0x00 read answers with 29 zero bytes followed by their checksum.
            var sensor = CoMoJobTests.Sensor("CoMoDfu16").Answer(new byte[] { 0x03, 0x00 }, Frames(new byte[29].Concat(BitConverter.GetBytes(CoMoSensorUtils.ComputeChecksum(new byte[29]))).ToArray()));
            sensor.AddService(Uuid("fe59")).AddCharacteristic(ControlPoint, false, true, true).AddCharacteristic(Packet, false, true, false)
                .AddCharacteristic(Buttonless, false, true, true);
            var restarted = false;   // the buttonless DFU write restarts the sensor into its bootloader
            sensor.Respond((characteristic, data) =>
            {
                // |= keeps the flag set once the buttonless write has been seen.
                restarted |= characteristic == Buttonless && data.SequenceEqual(new byte[] { 0x01 });
                // Before the restart the DFU characteristics give no answer.
                if (characteristic == ControlPoint || characteristic == Packet)
                    return restarted ? bootloader.Respond(characteristic, data) : null;
                // The version the sensor reports changes to 5.8.0 only once the bootloader holds
                // an executed image.
                var version = bootloader.Executed(2).Length > 0 ? "5.8.0" : "5.7.0";
                // Only the 0x33 0x01 version query is answered here, as a null-terminated string.
                return data.Take(2).SequenceEqual(new byte[] { 0x33, 0x01 }) ? Frames(Encoding.ASCII.GetBytes(version + "\0")) : null;
            });
            BleSimulation.Add(sensor);
            try
            {
                RegisterSensor("CoMoDfu16", 5, "0");
                StartToAssetList();
                Menu("UpdateFirmware");
                Answer("Update sensor firmware", "Ok");
                var scan = Page<ISensorScanPage, SensorScanViewModel>();
                Until(() => scan.NearbyDevices.Any(d => d.Name == "CoMoDfu16"));
                scan.Commands["Pair"].Execute(scan.NearbyDevices.First(d => d.Name == "CoMoDfu16"));
                Until(() => Navigation.CurrentPage == typeof(IFirmwareUpdatePage), 60);
                Answer("Firmware updated", "OK", 120);
                Until(() => Navigation.CurrentPage == typeof(IAssetListPage));
                // The bootloader received exactly the zip's application bytes.
                Assert.Equal(Application, bootloader.Executed(2));
                using (var client = Client())
                    Assert.Equal("5.8.0", JObject.Parse(client.GetStringAsync(Url + "Sensor/CoMoDfu16").Result)["firmwareVersion"].ToString());
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
