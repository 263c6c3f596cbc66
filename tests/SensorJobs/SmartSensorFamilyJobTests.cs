using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.SensorJobs.SmartSensorJobTests;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// Pump and generic machine sensors: the SmartSensor frames (same GATT), their own jobs from the container.
    /// </summary>
    [Collection("Sdk")]
    public class SmartSensorFamilyJobTests
    {
        [Fact]
        public async Task PumpReadNameplateJob_SensorWithoutNameplate_ReportsNoNameplateSet()
        {
            // Same motor helper, plus its own answer to 21 22, after which the job must report
            // that no nameplate is set.
            var sensor = SmartSensorJobTests.Sensor("P7CJOB000001").Answer(Hex.ToBytes("21 22"), Hex.ToBytes("26 11"));
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback,
                key: SensorTypeKey.Pump, deviceType: PumpSensorDeviceType.Instance);

            // Success is not asserted; only the no-nameplate flag and the firmware version are
            // checked.
            await callback.EndAsync();
            Assert.True(callback.NoNameplateSet);
            Assert.Equal("2.7.1", callback.Result.FirmwareVersion);
        }

        [Fact]
        public async Task PumpWriteNameplateJob_WritesTheNameplateFramesForTheSensorFirmware()
        {
            var sensor = SmartSensorJobTests.Sensor("P7CJOB000002").Answer(Hex.ToBytes("21 2A"), Hex.ToBytes("22 00"));
            var nameplate = new NameplateData { new AssetPropertyResponse { AssetPropertyType = "Nameplate_Voltage", AssetPropertyValue = "400" } };
            var callback = new WriteNameplateCallback();

            await RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false },
                callback, key: SensorTypeKey.Pump, deviceType: PumpSensorDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // Keeps the frames written after the 21 2A start frame; the start frame itself is
            // skipped.
            var afterStart = sensor.Written.SkipWhile(w => !w.Take(2).SequenceEqual(Hex.ToBytes("21 2A"))).Skip(1).ToList();
            Assert.True(afterStart.Count > 1);
            // The write must end with a frame whose first byte is 0x24.
            Assert.Equal(0x24, afterStart.Last()[0]);
        }

        [Fact]
        public async Task GenericMachineReadNameplateJob_ReturnsTheFirmwareItRead()
        {
            var sensor = SmartSensorJobTests.Sensor("G7CJOB000001");
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback,
                key: SensorTypeKey.GenericMachine, deviceType: GenericMachineDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal("2.7.1", callback.Result.FirmwareVersion);
        }

        [Fact]
        public async Task GenericMachineWriteNameplateJob_AuthenticatesAndSetsTheSensorClock()
        {
            var sensor = SmartSensorJobTests.Sensor("G7CJOB000002");
            var callback = new WriteNameplateCallback();

            await RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = new NameplateData(), ShowPopups = false },
                callback, key: SensorTypeKey.GenericMachine, deviceType: GenericMachineDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // Single also asserts that the clock was written exactly once.
            var clock = sensor.Written.Single(w => w.Take(2).SequenceEqual(Hex.ToBytes("21 1A")));
            // The seconds sit at offset 2, after the two command bytes, in host byte order.
            var seconds = BitConverter.ToInt32(clock, 2);
            // Allows up to 60 s between the job setting the clock and this check.
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds, 0, 60);
        }
    }
}
