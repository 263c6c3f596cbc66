using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// HandHeld jobs over its ASCII commands (":XX...\r").
    /// </summary>
    [Collection("Sdk")]
    public class HandHeldJobTests
    {
        [Fact]
        public async Task ReadNameplateJob_ReturnsTheAppNameplateFromTheVariablesTheSensorAnswered()
        {
            var sensor = HandHeld("SSHHJOB1");
            // Ten variables with ids 0x30 to 0x39. The first two are floats in hex, and the DS
            // group (SKF, 6316, R2) follows the NDS group.
            var values = new[] { Hex(50f), Hex(1485f), "M3BP 315", "Fan motor", "SKF", "6313", "R1", "SKF", "6316", "R2" };
            for (var i = 0; i < values.Length; i++)
                sensor.Answer(Ascii($":GV02{0x30 + i:X2}00\r"), Ascii($":VV03{0x30 + i:X2}00{values[i]}\r"));
            var callback = new SmartSensorJobTests.ReadNameplateCallback();
            try
            {
                var info = await JobHost.SensorAsync(HandHeldDeviceType.Instance, sensor.Id, SensorTypeKey.HandHeld);
                _ = JobHost.Job<ReadNameplate.ISdkJob>(SensorTypeKey.HandHeld).ExecuteAsync(new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback);
                Assert.True(await callback.EndAsync(), callback.Message);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }

            // Only the text before the first CR, trimmed, is compared.
            var nameplate = callback.Result.Nameplate.ToDictionary(p => p.AssetPropertyType, p => p.AssetPropertyValue.Split('\r')[0].Trim());
            Assert.Equal(("50", "1485", "6316", "SKF"), (nameplate["Nameplate_LineFrequency"], nameplate["Nameplate_Speed"], nameplate["Nameplate_DSBearing"], nameplate["Nameplate_DS_Manufacturer"]));
        }

        /// <summary>
        /// The bytes are reversed so the most significant comes first on a little-endian host: 50f
        /// gives "42480000".
        /// </summary>
        internal static string Hex(float value) => BitConverter.ToString(BitConverter.GetBytes(value).Reverse().ToArray()).Replace("-", "");

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        internal static SimulatedDevice HandHeld(string name)
        {
            var sensor = new SimulatedDevice(Guid.NewGuid(), name);
            sensor.AddService(Guid.Parse("c9aa7570-62aa-478e-bc92-e07ae9c91633"))
                .AddCharacteristic(Guid.Parse("0000fe80-0000-1000-8000-00805f9b34fb"), false, true, false)
                .AddCharacteristic(Guid.Parse("0000fe81-0000-1000-8000-00805f9b34fb"), false, false, true);
            BleSimulation.Add(sensor);
            return sensor;
        }
    }
}
