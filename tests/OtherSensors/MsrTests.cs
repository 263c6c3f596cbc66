using System;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using MSRDevice;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.OtherSensors
{
    /// <summary>
    /// The MSR sensor over WiFi: its web service is the stand-in service on this machine.
    /// </summary>
    public class MsrTests : IDisposable
    {
        private const string Serial = "M1234567";
        private readonly MSRDeviceService _sensor;

        public MsrTests()
        {
            // Binding port 0 lets the OS choose a free port; the probe is stopped so the service
            // can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The nameplate JSON and the interval are what the first test reads back.
            _sensor = new MSRDeviceService($"http://127.0.0.1:{port}/", Serial, Serial)
            {
                Nameplate = JsonNode.Parse("{\"ConfigurationProfileId\":21,\"Machine\":{\"Voltage\":400,\"Current\":12.5,\"Speed\":1480,\"MotorType\":\"Induction\",\"DSBearing\":\"6316\"}}"),
                MeasurementInterval = 15
            };
            _sensor.Start();
            // This is a static setting. xUnit builds a new instance per test, so each test points
            // the SDK at its own service.
            RestApiSettings.BaseAddress = _sensor.Address;
            SdkTestHost.EnsureInitialized();
        }

        /// <summary>
        /// Stops the service after each test.
        /// </summary>
        public void Dispose() => _sensor.Dispose();

        [Fact]
        public async Task AuthenticateAndReadNameplate_SensorService_ReturnsItsNameplate()
        {
            var device = MSRUtils.BuildDevice(Serial);
            var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
            Assert.NotNull(connection);
            var listener = new MsrListener();

            var authenticated = await connection.ExecuteCommandAsync(MSRCommands.Instance.Authenticate, null, listener);
            var nameplate = await connection.ExecuteCommandAsync(MSRCommands.Instance.ReadNameplate, null, listener);
            var interval = await connection.ExecuteCommandAsync(MSRCommands.Instance.ReadMeasurementInterval, null, listener);
            await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);

            Assert.Null(listener.Error);
            Assert.True(authenticated);
            Assert.Equal(21, nameplate.ConfigurationProfileId);
            Assert.Equal(400f, nameplate.Machine.Voltage);
            Assert.Equal(12.5f, nameplate.Machine.Current);
            Assert.Equal("Induction", nameplate.Machine.MotorType);
            Assert.Equal("6316", nameplate.Machine.DSBearing);
            Assert.Equal(15, interval.Interval);
        }

        [Fact]
        public async Task Authenticate_OtherSensorsLogin_ListenerGetsUnauthorized()
        {
            // This is a serial the service was not started with, so the service answers 401.
            var device = MSRUtils.BuildDevice("M7654321");
            var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
            var listener = new MsrListener();

            var authenticated = await connection.ExecuteCommandAsync(MSRCommands.Instance.Authenticate, null, listener);
            // The read is sent even after failed authentication, and it returns null.
            var interval = await connection.ExecuteCommandAsync(MSRCommands.Instance.ReadMeasurementInterval, null, listener);
            await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);

            Assert.False(authenticated);
            Assert.Null(interval);
            Assert.Equal(MSRErrorType.Unauthorized, listener.Error.Type);
            Assert.Equal(401, listener.Error.StatusCode);
        }

        /// <summary>
        /// One listener serves all three commands; Error keeps only the latest error.
        /// </summary>
        private class MsrListener : IMSRListener, IAuthenticateListener, IReadNameplateListener, IReadMeasurementIntervalListener
        {
            public MSRError Error { get; private set; }
            public void OnError(MSRError error) => Error = error;
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
