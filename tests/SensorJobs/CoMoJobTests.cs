using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.CoMo.CoMoDevices;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// CoMo motor jobs as the app resolves them: the passkey goes to the security service, the clock is set, then the CoMo frames run.
    /// </summary>
    [Collection("Sdk")]
    public class CoMoJobTests
    {
        private static CoMoMotorNameplate MotorNameplate(string dsBearing) => new CoMoMotorNameplate
        {
            MotorName = "M3BP 315", SerialNumber = "SN-4711", MotorType = MotorType.Induction, DsBearing = dsBearing, NdsBearing = "6313",
            MotorConfig1 = new CoMoMotorConfiguration { Power = 110, LineFrequency = 50, Voltage = 400, Current = 190, Speed = 1485, PowerFactor = 0.86f },
            MotorConfig2 = new CoMoMotorConfiguration(), MotorConfig3 = new CoMoMotorConfiguration()
        };

        [Fact]
        public async Task ReadNameplateJob_ReturnsTheAppNameplateDecodedFromTheSensor()
        {
            var sensor = Sensor("CoMoJob1").WithFirmware("5.7.0").Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoMotorEncoder.EncodeNameplate(MotorNameplate("6316"))));
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal("5.7.0", callback.Result.FirmwareVersion);
            var nameplate = callback.Result.Nameplate.ToDictionary(p => p.AssetPropertyType, p => p.AssetPropertyValue);
            Assert.Equal(("400", "1485", "6316"), (nameplate["Nameplate_Voltage"], nameplate["Nameplate_Speed"], nameplate["Nameplate_DSBearing"]));
        }

        [Fact]
        public async Task WriteNameplateJob_SendsTheNameplateTheAppEdited()
        {
            var sensor = Sensor("CoMoJob2").Answer(new byte[] { 0x12, 0x00 }, Ack);
            var callback = new WriteNameplateCallback();
            var nameplate = new NameplateMapperCoMoMotor().Map(MotorNameplate("6316"));
            nameplate.Single(p => p.AssetPropertyType == "Nameplate_DSBearing").AssetPropertyValue = "6320";

            await RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            var written = sensor.Written.Single(w => w[0] == 0x12).Skip(2);
            Assert.Equal(CoMoMotorEncoder.EncodeNameplate(MotorNameplate("6320")), written);
        }

        [Fact]
        public async Task WriteNameplateJob_KeepsTheMotorConfigurationTheSensorHasSelected()
        {
            var sensor = Sensor("CoMoJob5").Answer(new byte[] { 0x12, 0x00 }, Ack);
            var callback = new WriteNameplateCallback();
            var read = MotorNameplate("6316");
            read.SelectedMotorConfig = 2;
            var nameplate = new NameplateMapperCoMoMotor().Map(read);
            nameplate.Single(p => p.AssetPropertyType == "Nameplate_Voltage").AssetPropertyValue = "690";

            await RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            var written = CoMoMotorDecoder.BuildNameplate(sensor.Written.Single(w => w[0] == 0x12).Skip(2).ToArray());
            Assert.Equal((2, 690f), (written.SelectedMotorConfig, written.MotorConfig2.Voltage));
        }

        [Fact]
        public async Task PumpReadNameplateJob_ReturnsTheAppNameplateDecodedFromTheSensor()
        {
            var sent = new CoMoPumpNameplate { Model = "NB 65-200", Type = PumpType.Centrifugal, Voltage = 400, RatedPumpFlow = 55.5f, DeBearingNumber = "6309", FluidType = FluidType.Water, RatedPumpSpeed = 2900 };
            var sensor = Sensor("CoMoJob3", 2, 2).WithFirmware("5.4.1").Answer(new byte[] { 0x13, 0x00 }, Frames(CoMoPumpEncoder.EncodeNameplate(sent, "5.4.1")));
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback,
                SensorTypeKey.CoMoBasePump, CoMoPumpDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal("5.4.1", callback.Result.FirmwareVersion);
            var values = callback.Result.Nameplate.Select(p => p.AssetPropertyValue).ToList();
            Assert.Contains("NB 65-200", values);
            Assert.Contains("6309", values);
        }

        [Fact]
        public async Task OGReadNameplateJob_AuthenticatesSetsTheClockAndReadsTheFirmware()
        {
            var sensor = Sensor("CoMoJob4", 0, 3).WithFirmware("1.2.0");
            var callback = new ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(sensor, info => new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback,
                SensorTypeKey.CoMoOGWimon, CoMoOGDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal("1.2.0", callback.Result.FirmwareVersion);
            Assert.Contains(sensor.Written, w => w[0] == 0x52);
        }

        internal static async Task RunAsync<TJob>(SimulatedDevice sensor, Func<SensorInformation, SdkJobParameterBase> parameter, JobCallback callback,
            SensorTypeKey key = null, DRAVEVIO.Connectivity.SDK.Core.Model.DeviceType deviceType = null)
            where TJob : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.ISdkJob
        {
            BleSimulation.Add(sensor);
            try
            {
                key ??= SensorTypeKey.CoMoBaseMotor;
                var info = await JobHost.SensorAsync(deviceType ?? CoMoMotorDeviceType.Instance, sensor.Id, key, "secret-pw");
                Assert.NotNull(info.DeviceID);
                _ = JobHost.Job<TJob>(key).ExecuteAsync(parameter(info), callback);
                await callback.EndAsync();
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>A CoMo motor sensor (the CoMo test builder) with its security service: it accepts the passkey and takes the time.</summary>
        internal static SimulatedDevice Sensor(string name, byte profile = 1, byte variant = 1)
        {
            var sensor = NewFormat(name, profile, variant);
            sensor.AddService(Uuid("5555")).AddCharacteristic(Uuid("3344"), false, true, true);
            return sensor.Answer(new byte[] { 0x03, 0x00, 0x01 }, Frames(new byte[] { 1, 1, 3 }.Concat(new byte[36]).ToArray()))
                .Answer(new byte[] { 0x52, 0x00 }, Ack);
        }

        private class ReadNameplateCallback : JobCallback, ReadNameplate.ICallback
        {
            public ReadNameplate.Result Result { get; private set; }

            public void OnStatusChanged(string status) { }

            public void OnEnd(bool isSuccessful, bool noNameplateSet, string message, ReadNameplate.Result result)
            {
                Result = result;
                End(isSuccessful, message);
            }
        }

        private class WriteNameplateCallback : JobCallback, WriteNameplate.ICallback
        {
            public void OnJobEnd(bool isSuccessful, string message) => End(isSuccessful, message);

            public void OnAssetCreated(AssetExtendedResponse asset) { }
        }
    }
}
