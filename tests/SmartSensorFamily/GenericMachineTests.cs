using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SmartSensorFamily
{
    [Collection("Sdk")]
    public class GenericMachineTests
    {
        // Lvdau: start processed frame for the cumulative data (id 1), then a request of the processed data frame
        private static readonly byte[] StartCumulative = Hex.ToBytes("21 0A 00000000");
        /// <summary>
        /// The 20 08 in the request matches the processed data frame layout used for the pump's
        /// nameplate and firmware requests.
        /// </summary>
        private static readonly byte[] RequestCumulative = Hex.ToBytes("22 00 20 08 00 00 00");

        // The generic machine has no nameplate (the app's read nameplate job only reads its firmware): its own read is the cumulative
        [Fact]
        public async Task ReadCumulative_ScannedGenericMachine_DecodesTheCumulativeItSent()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "G7C0000000001");
            // 0x10 is 16, the length of Cumulative().
            sensor.Answer(StartCumulative, Hex.ToBytes("25 10 00"));
            sensor.Answer(RequestCumulative, Hex.ToBytes("23 00 00 00").Concat(Cumulative()).ToArray());
            var listener = new CumulativeListener();
            try
            {
                var device = await SdkTestHost.DiscoverAsync(GenericMachineDeviceType.Instance, sensor.Id);
                Assert.NotNull(device);
                Assert.Same(GenericMachineDeviceType.Instance, device.DeviceType);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);

                var cumulative = await connection.ExecuteCommandAsync(GenericMachineCommands.Instance.ReadCumulative, null, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);

                // OnError only records the error; a failure throws instead, so it fails the test
                // at once.
                Assert.Null(listener.Error);
                Assert.Equal(1234.5f, cumulative.TotalPowerConsumed);
                Assert.Equal(8760, cumulative.OperatingTime);
                Assert.Equal(42, cumulative.NumberOfStarts);
                Assert.Equal(1, cumulative.MotorStatus);
                Assert.Equal(0, cumulative.PreviousMotorStatus);
                Assert.Equal(3600u, cumulative.StartTimeSeconds);
                // The read ends by writing a single 0x24 byte after the two command frames.
                Assert.Equal(new[] { StartCumulative, RequestCumulative, new byte[] { 0x24 } }, sensor.Written);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>
        /// The 16 bytes of the cumulative data, little endian, CRC over the rest at the end.
        /// </summary>
        private static byte[] Cumulative()
        {
            // 4 + 2 + 2 + 1 + 1 + 4 = 14 data bytes, plus a 2-byte CRC, makes 16.
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(1234.5f));
            data.AddRange(BitConverter.GetBytes((ushort)8760));
            data.AddRange(BitConverter.GetBytes((ushort)42));
            data.Add(1);
            data.Add(0);
            data.AddRange(BitConverter.GetBytes(3600u));
            data.AddRange(BitConverter.GetBytes(SensorUtils.ComputeChecksum(data.ToArray())));
            return data.ToArray();
        }

        private class CumulativeListener : IReadCumulativeListener
        {
            public CommandError Error { get; private set; }

            public void OnCumulativeRead(GenericMachineCumulative cumulative) { }
            public void OnError(CommandError error) => Error = error;
            /// <summary>
            /// Throwing turns a transport failure into a test failure rather than a null result.
            /// </summary>
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
