using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using MSRDevice;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// The MSR job over WiFi: the sensor's web service is the stand-in service on this machine.
    /// </summary>
    [Collection("Sdk")]
    public class MsrJobTests
    {
        [Fact]
        public async Task ReadNameplateJob_ReturnsTheAppNameplateOfTheSensorService()
        {
            const string serial = "M7654321";
            // Port 0 lets the OS pick a free port. The listener is stopped so the service can bind
            // that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var sensor = new MSRDeviceService($"http://127.0.0.1:{port}/", serial, serial)
            {
                Nameplate = JsonNode.Parse("{\"ConfigurationProfileId\":21,\"Machine\":{\"Voltage\":400,\"Current\":12.5,\"Speed\":1480,\"MotorType\":\"Induction\",\"DSBearing\":\"6316\"}}")
            };
            sensor.Start();
            // BaseAddress is static, so the job's REST calls go to this service.
            RestApiSettings.BaseAddress = sensor.Address;
            var callback = new SmartSensorJobTests.ReadNameplateCallback();
            var info = new SensorInformation { DeviceID = serial, SensorTypeKey = SensorTypeKey.MachSenseR };

            // Not awaited; the outcome arrives through the callback.
            _ = JobHost.Job<ReadNameplate.ISdkJob>(SensorTypeKey.MachSenseR).ExecuteAsync(new ReadNameplate.Parameter { WithoutAsset = info, ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            var nameplate = callback.Result.Nameplate.ToDictionary(p => p.AssetPropertyType, p => p.AssetPropertyValue);
            // The JSON numbers come back as strings, so 12.5 must read "12.5".
            Assert.Equal(("400", "12.5", "1480", "Induction"), (nameplate["Nameplate_Voltage"], nameplate["Nameplate_Current"], nameplate["Nameplate_Speed"], nameplate["MotorType"]));
        }
    }
}
