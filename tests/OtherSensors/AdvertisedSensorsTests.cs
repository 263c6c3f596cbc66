using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.OtherSensors
{
    /// <summary>
    /// Ambient and SMART HMI sensors: their values come from what they advertise.
    /// </summary>
    public class AdvertisedSensorsTests
    {
        [Fact]
        public async Task AmbientReadMeasurements_ScannedSensor_DecodesTemperatureAndHumidityItAdvertises()
        {
            // Eddystone prefix, ambient sensor UID, 1 byte, MAC, humidity, temperature
            var sensor = new SimulatedDevice(Guid.NewGuid(), "Ambient")
                .Advertise(AdvertisementRecordType.ServiceData, Hex.ToBytes("AAFE2000 1000800000805F9B0131 00 A1B2C3D4E5 70 66"));
            BleSimulation.Add(sensor);
            try
            {
                // The device name comes from the MAC in the service data, "A1-" plus A1B2C3D4E5,
                // not from the advertised name "Ambient".
                var device = await SdkTestHost.DiscoverAsync(AmbientSensorDeviceType.Instance, sensor.Id);
                Assert.Equal("A1-A1B2C3D4E5", device.Name);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                var listener = new AmbientListener();

                var response = await connection.ExecuteCommandAsync(AmbientSensorCommands.Instance.ReadMeasurements, new AmbientMeasurementsRequest(), listener);

                Assert.Null(listener.Failure);
                // The single byte is taken as the high byte of a 16-bit raw value: 0x66 = 102
                // gives 175.72 × 102 × 256 / 65536 − 46.85 ≈ 23.16344, checked to six decimals.
                Assert.Equal(175.72 * 0x66 * 256 / 65536 - 46.85, response.Temperature, 6);
                // Likewise 0x70 = 112 gives 125 × 112 × 256 / 65536 − 6 = 48.6875.
                Assert.Equal(125d * 0x70 * 256 / 65536 - 6, response.Humidity, 6);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        [Fact]
        public async Task SmartHmiReadConfigAndMeasurements_ScannedSensor_DecodesItsAdvertisedRecords()
        {
            // manufacturer 0x06BD; identification: device id 0x04, protocol HART (1) / type pressure (2), model TTx200 (2)
            var measurement = new byte[] { 0xBD, 0x06 }
                .Concat(BitConverter.GetBytes(2.5f)).Concat(new byte[] { 253 })
                .Concat(BitConverter.GetBytes(21.75f)).Concat(new byte[] { 253 })
                .Concat(BitConverter.GetBytes(0f)).Concat(new byte[] { 253 })
                .Concat(BitConverter.GetBytes(-1f)).Concat(new byte[] { 253 })
                .Concat(new byte[] { 1, 0, 0, 0, 2, 0, 0 }).ToArray();
            // The second record holds four floats, each followed by a byte 253, then seven
            // diagnostic bytes. BitConverter writes the floats in the machine's byte order,
            // little-endian on the usual platforms. The third float, 0, is not checked.
            var sensor = new SimulatedDevice(Guid.NewGuid(), "DRAVEVIO-HMI0042")
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, Hex.ToBytes("BD06 04 21 02"))
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, measurement);
            BleSimulation.Add(sensor);
            try
            {
                var device = await SdkTestHost.DiscoverAsync(SmartHMIDeviceType.Instance, sensor.Id);
                // The name drops the "DRAVEVIO-" prefix of the advertised one.
                Assert.Equal("HMI0042", device.Name);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                var listener = new SmartHmiListener();

                var config = await connection.ExecuteCommandAsync(SmartHMICommands.Instance.ReadConfig, null, listener);
                var values = await connection.ExecuteCommandAsync(SmartHMICommands.Instance.ReadMeasurements, null, listener);

                Assert.Null(listener.Error);
                Assert.Equal(SmartHMIMeasurementProtocol.HART, config.MeasurementProtocol);
                Assert.Equal(SmartHMIMeasurementType.Pressure, config.MeasurementType);
                Assert.Equal(SmartHMIDeviceModelType.TTx200, config.DeviceModelType);
                Assert.Equal(2.5f, values.PV);
                Assert.Equal(21.75f, values.SV);
                Assert.Equal(-1f, values.QV);
                Assert.Equal(SmartHMIMeasurementUnit.None, values.PVUnit);
                // The first four diagnostic bytes become ActiveDiagnostics and the next one, 2,
                // the NAMUR diagnostic; the two trailing zeros are not checked.
                Assert.Equal(new byte[] { 1, 0, 0, 0 }, values.ActiveDiagnostics);
                Assert.Equal(2, values.NAMURDiagnostic);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        private class AmbientListener : IReadMeasurementsListener
        {
            public Exception Failure { get; private set; }
            public void OnError(CommandErrorBase error) => Failure = new Exception(error.ToString());
            public void OnFail(Exception exception) => Failure = exception;
        }

        private class SmartHmiListener : ISmartHMIListener
        {
            public SmartHMIError Error { get; private set; }
            public void OnError(SmartHMIError error) => Error = error;
            /// <summary>
            /// OnFail throws so a failed command stops the test at once, while OnError is only
            /// recorded and checked afterwards.
            /// </summary>
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
