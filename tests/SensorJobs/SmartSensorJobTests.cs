using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// SmartSensor motor jobs as the app resolves them: passkey 0 authenticates, the sensor clock is set, then the Lvdau frames run.
    /// </summary>
    [Collection("Sdk")]
    public class SmartSensorJobTests
    {
        [Fact]
        public async Task ReadNameplateJob_ReturnsTheAppNameplateDecodedFromTheSensor()
        {
            var sensor = Sensor("S7CJOB000001")
                .Answer(Hex.ToBytes("21 22"), Hex.ToBytes("25 00 0C"))
                .Answer(Hex.ToBytes("22 00 80 08"), Frames(Nameplate()));
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal("2.7.1", callback.Result.FirmwareVersion);
            var nameplate = callback.Result.Nameplate.ToDictionary(p => p.AssetPropertyType, p => p.AssetPropertyValue);
            Assert.Equal(("400", "1485", "6316", "Synchronous"),
                (nameplate["Nameplate_Voltage"], nameplate["Nameplate_Speed"], nameplate["Nameplate_DSBearing"], nameplate["ShaftRotationType"]));
        }

        [Fact]
        public async Task ReadNameplateJob_WrongPasskey_TellsTheCallerToAskForIt()
        {
            var sensor = SdkTestHost.SmartSensor(Guid.NewGuid(), "S7CJOB000002").Answer(Hex.ToBytes("62"), Hex.ToBytes("64 81"));
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback, "1234");

            Assert.False(await callback.EndAsync());
            Assert.True(callback.AuthError);
            Assert.DoesNotContain(sensor.Written, w => w[0] == 0x21);
        }

        [Fact]
        public async Task WriteNameplateJob_SendsTheNameplateTheAppGave()
        {
            var sensor = Sensor("S7CJOB000003").Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"));
            var nameplate = new NameplateData
            {
                new DRAVEVIO.SmartSensor.Common.DataModels.Responses.AssetPropertyResponse { AssetPropertyType = "Nameplate_DSBearing", AssetPropertyValue = "6320" },
                new DRAVEVIO.SmartSensor.Common.DataModels.Responses.AssetPropertyResponse { AssetPropertyType = "Nameplate_Voltage", AssetPropertyValue = "690" }
            };
            var callback = new WriteNameplateCallback();

            await RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            var sent = sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 2A"))).Skip(1).TakeWhile(w => w[0] != 0x24).ToList();
            var bytes = sent.SelectMany(f => f.Skip(4)).ToArray();
            Assert.Contains("6320", Encoding.ASCII.GetString(bytes));
            Assert.Equal(sent.Count, (bytes.Length + 15) / 16);
        }

        [Fact]
        public async Task WriteNameplateJob_KeepsTheMotorConfigurationTheSensorHasSelected()
        {
            var sensor = Sensor("S7CJOB000004").Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"));
            var nameplate = new NameplateMapperSmartSensor().Map(new SmartSensorNameplate { SelectedMotorConfig = 2 });
            var callback = new WriteNameplateCallback();

            await RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            var bytes = sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 2A"))).Skip(1).TakeWhile(w => w[0] != 0x24).SelectMany(f => f.Skip(4)).ToArray();
            Assert.Equal(2, (bytes[60] >> 2) & 3); // the options byte after the 40 + 20 text bytes
        }

        internal static async Task RunAsync<TJob>(SimulatedDevice sensor, Func<SensorInformation, SdkJobParameterBase> parameter, ISdkJobCallback callback,
            string passkey = "0", SensorTypeKey key = null, DRAVEVIO.Connectivity.SDK.Core.Model.DeviceType deviceType = null)
            where TJob : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.ISdkJob
        {
            try
            {
                key ??= SensorTypeKey.SmartSensor;
                var info = await JobHost.SensorAsync(deviceType ?? SmartSensorDeviceType.Instance, sensor.Id, key, passkey);
                Assert.NotNull(info.DeviceID);
                _ = JobHost.Job<TJob>(key).ExecuteAsync(parameter(info), callback);
                await ((JobCallback)callback).EndAsync();
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>A motor sensor that takes passkey 0, its clock and tells firmware 2.7.1.</summary>
        internal static SimulatedDevice Sensor(string name) => SdkTestHost.SmartSensor(Guid.NewGuid(), name)
            .Answer(Hex.ToBytes("62 00"), Hex.ToBytes("64 00"))
            .Answer(Hex.ToBytes("21 1A"), Hex.ToBytes("25 00 00"))
            .Answer(Hex.ToBytes("21 3A"), Hex.ToBytes("25 00 00"))
            .Answer(Hex.ToBytes("22 00 E0 08"), Hex.ToBytes("23 00 00 00").Concat(Encoding.ASCII.GetBytes("2.7.1")).Concat(new byte[11]).ToArray());

        /// <summary>The 179 bytes a motor sensor keeps as nameplate: big endian, CRC at the end.</summary>
        internal static byte[] Nameplate()
        {
            var data = new List<byte>();
            void Text(string s, int size) => data.AddRange(Encoding.UTF8.GetBytes(s).Concat(new byte[size]).Take(size));
            Text("M3BP 315 SMC 4", 40);
            Text("3GZF500730-123", 20);
            data.Add(0b0010_0111);
            foreach (var value in new[] { 110f, 50f, 400f, 190f, 1485f, 0.86f }.Concat(new float[12])) // three configs of six values
                data.AddRange(BitConverter.GetBytes(value).Reverse());
            Text("6316", 10);
            data.AddRange(new byte[12]);
            Text("6313", 10);
            data.AddRange(new byte[12]);
            var crc = SensorUtils.ComputeChecksum(data.ToArray());
            return data.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
        }

        /// <summary>Answers a sensor's configuration reads: the read from offset n gets the configuration's bytes from n on (16 at most).</summary>
        internal static SimulatedDevice AnswerConfiguration(SimulatedDevice sensor, byte[] config)
        {
            for (var n = 0; n < config.Length; n++)
                sensor.Answer(new byte[] { 0x22, 0x00, 0x00, 0x09, 0x00, (byte)n }, new byte[] { 0x23, 0x00, 0x00, 0x00 }.Concat(config.Skip(n).Take(16)).ToArray());
            return sensor;
        }

        /// <summary>Lvdau response frames: header 0x23, status, sequence number (little endian), up to 16 bytes of data.</summary>
        internal static byte[][] Frames(byte[] data) => Enumerable.Range(0, (data.Length + 15) / 16)
            .Select(i => new byte[] { 0x23, 0x00, (byte)i, 0x00 }.Concat(data.Skip(i * 16).Take(16)).ToArray()).ToArray();

        internal class ReadNameplateCallback : JobCallback, ReadNameplate.ICallback
        {
            public bool NoNameplateSet { get; private set; }

            public ReadNameplate.Result Result { get; private set; }

            public void OnStatusChanged(string status) { }

            public void OnEnd(bool isSuccessful, bool noNameplateSet, string message, ReadNameplate.Result result)
            {
                NoNameplateSet = noNameplateSet;
                Result = result;
                End(isSuccessful, message);
            }
        }

        internal class WriteNameplateCallback : JobCallback, WriteNameplate.ICallback
        {
            public void OnJobEnd(bool isSuccessful, string message) => End(isSuccessful, message);

            public void OnAssetCreated(DRAVEVIO.SmartSensor.Common.DataModels.Responses.AssetExtendedResponse asset) { }
        }
    }
}
