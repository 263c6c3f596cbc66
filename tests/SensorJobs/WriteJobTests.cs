using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using MSRDevice;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.CoMo.CoMoDevices;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// Write jobs of the families LogicDependencyModule gives one (SmartHMI and Ambient have none): the bytes the sensor received.
    /// </summary>
    [Collection("Sdk")]
    public class WriteJobTests
    {
        [Fact]
        public async Task CoMoPumpWriteNameplateJob_SendsTheEncodedNameplate()
        {
            // The same nameplate is mapped into the job's parameter and also encoded directly for
            // the expected bytes, so both sides start from one source.
            var sent = new CoMoPumpNameplate { Model = "NB 65-200", Type = PumpType.Centrifugal, Voltage = 400, RatedPumpFlow = 55.5f, DeBearingNumber = "6309", FluidType = FluidType.Water, RatedPumpSpeed = 2900 };
            // The firmware "5.4.1" given to the sensor is also passed to the encoder below; change
            // one and the other must follow, or the payloads differ.
            var sensor = CoMoJobTests.Sensor("CoMoWrite1", 2, 2).WithFirmware("5.4.1").Answer(new byte[] { 0x12, 0x00 }, Ack);
            var callback = new SmartSensorJobTests.WriteNameplateCallback();
            var nameplate = new NameplateMapperCoMoPump().Map(sent);

            await CoMoJobTests.RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback,
                SensorTypeKey.CoMoBasePump, CoMoPumpDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // Exactly one 0x12 write is expected; Skip(2) drops the 0x12 0x00 command bytes,
            // leaving only the payload to compare with the encoder's output.
            Assert.Equal(CoMoPumpEncoder.EncodeNameplate(sent, "5.4.1"), sensor.Written.Single(w => w[0] == 0x12).Skip(2));
        }

        [Fact]
        public async Task CoMoOGWriteNameplateJob_SendsTheDefaultTemperatureSchedule()
        {
            var sensor = CoMoJobTests.Sensor("CoMoWrite2", 0, 3).Answer(new byte[] { 0x62, 0x01 }, Ack);
            var callback = new SmartSensorJobTests.WriteNameplateCallback();

            // An empty NameplateData still makes the job send the 0x62 frame, filled with its
            // defaults.
            await CoMoJobTests.RunAsync<WriteNameplate.ISdkJob>(sensor, info => new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = new NameplateData(), ShowPopups = false }, callback,
                SensorTypeKey.CoMoOGWimon, CoMoOGDeviceType.Instance);

            Assert.True(await callback.EndAsync(), callback.Message);
            // The whole frame is compared, header included, so any change to the default schedule
            // fails here.
            Assert.Equal(new byte[] { 0x62, 0x01, 1, 5, 1, 0, 0x2C, 0x01, 0, 0, 0, 0, 0, 0 }, sensor.Written.Single(w => w[0] == 0x62));
        }

        [Fact]
        public async Task HandHeldWriteNameplateJob_WritesEachVariableThenTheClock()
        {
            var sensor = HandHeldJobTests.HandHeld("SSHHWRT1").Answer(Ascii(":SV"), Ascii(":VV\r")).Answer(Ascii(":SC"), Ascii(":OK\r"));
            var callback = new SmartSensorJobTests.WriteNameplateCallback();
            var nameplate = new NameplateMapperHandHeld().Map(new HandHeldNameplate { LineFrequency = 50f, RunningSpeed = 1485f, DEBearingNumber = "6316" });
            try
            {
                var info = await JobHost.SensorAsync(HandHeldDeviceType.Instance, sensor.Id, SensorTypeKey.HandHeld);
                // The job is not awaited; its end is observed only through the callback.
                _ = JobHost.Job<WriteNameplate.ISdkJob>(SensorTypeKey.HandHeld).ExecuteAsync(new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback);
                Assert.True(await callback.EndAsync(), callback.Message);
            }
            finally
            {
                // The sensor leaves the shared simulation even when the job or an assertion fails.
                BleSimulation.Remove(sensor);
            }

            var written = sensor.Written.Select(w => Encoding.ASCII.GetString(w)).ToList();
            // The set commands are checked only by presence, not by order; only the clock is
            // required to come last.
            Assert.Contains($":SV033000{HandHeldJobTests.Hex(50f)}\r", written);
            Assert.Contains($":SV033100{HandHeldJobTests.Hex(1485f)}\r", written);
            // The bearing number goes out as its own text, not through Hex like the float values.
            Assert.Contains(":SV0338006316\r", written);
            Assert.StartsWith(":SC", written.Last());
        }

        [Fact]
        public async Task MsrWriteNameplateJob_PostsTheNameplateAndTriggersAMeasurement()
        {
            const string serial = "M7654322";
            // Port 0 lets the OS pick a free port; the listener is stopped at once so the device
            // service can bind to that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var sensor = new MSRDeviceService($"http://127.0.0.1:{port}/", serial, serial);
            sensor.Start();
            // A static setting: every REST call the job makes after this goes to the local device
            // service.
            RestApiSettings.BaseAddress = sensor.Address;
            var callback = new SmartSensorJobTests.WriteNameplateCallback();
            var nameplate = new NameplateMapperMsr().Map(new MSRNameplateRequest { Machine = new MSRMachine { Voltage = 400, Speed = 1480, DSBearing = "6316" } });
            var info = new SensorInformation { DeviceID = serial, SensorTypeKey = SensorTypeKey.MachSenseR };

            _ = JobHost.Job<WriteNameplate.ISdkJob>(SensorTypeKey.MachSenseR).ExecuteAsync(new WriteNameplate.Parameter { WithoutAsset = info, Nameplate = nameplate, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            Assert.Equal((400d, 1480d, "6316"), ((double)sensor.Nameplate["Machine"]["Voltage"], (double)sensor.Nameplate["Machine"]["Speed"], (string)sensor.Nameplate["Machine"]["DSBearing"]));
            // The job must trigger exactly one measurement after the post.
            Assert.Equal(1, sensor.TriggeredMeasurements);
        }

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);
    }
}
