// Stand-in for the MSR (MACHsense-R) sensor's own web service, which the phone reaches after joining the sensor's WiFi network.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace MSRDevice
{
    public class MSRDeviceService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _serialNumber;
        private readonly string _password;
        private string _token;
        private int _nextAssetId = 1;

        public MSRDeviceService(string address, string serialNumber, string password)
        {
            Address = address.EndsWith("/") ? address : address + "/";
            _serialNumber = serialNumber;
            _password = password;
            _listener.Prefixes.Add(Address);
            DeviceInfo = new JsonObject
            {
                ["SerialNumber"] = serialNumber,
                ["FirmwareVersion"] = "1.0.0",
                ["IsCommissioned"] = false,
                ["IsApiKeySet"] = false,
                ["ConnectionStatus"] = "Disconnected"
            };
        }

        public string Address { get; }

        public JsonObject DeviceInfo { get; }

        public JsonNode Nameplate { get; set; } = new JsonObject { ["Machine"] = new JsonObject() };

        public int MeasurementInterval { get; set; } = 60;

        public int TriggeredMeasurements { get; private set; }

        public void Start()
        {
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }

                try { Answer(context); }
                catch (Exception ex) { Reply(context, 400, JsonValue.Create(ex.Message)); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var route = request.HttpMethod + " " + request.Url.AbsolutePath;
            var body = request.HasEntityBody ? JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()) : null;

            switch (route)
            {
                case "POST /Login":
                    if ((string)body?["Username"] != _serialNumber || (string)body?["Password"] != _password)
                    {
                        Reply(context, 401, null);
                        return;
                    }
                    _token = Guid.NewGuid().ToString("N");
                    Reply(context, 200, new JsonObject { ["Token"] = _token });
                    return;
                case "GET /DeviceInfo":
                    Reply(context, 200, DeviceInfo.DeepClone());
                    return;
                case "POST /NetworkConfiguration":
                    DeviceInfo["Network"] = body.DeepClone();
                    DeviceInfo["ConnectionStatus"] = "Connected";
                    Reply(context, 200, JsonValue.Create("OK"));
                    return;
                case "POST /SetCommonSensorEnv":
                    DeviceInfo["Platform"] = body.DeepClone();
                    DeviceInfo["IsApiKeySet"] = !string.IsNullOrEmpty((string)body?["ApiKey"]);
                    Reply(context, 200, null);
                    return;
                case "POST /Asset":
                    var asset = body.AsObject().DeepClone().AsObject();
                    asset["AssetID"] = _nextAssetId++;
                    asset["SensorIdentifier"] = _serialNumber;
                    asset["ConfigurationProfiles"] = new JsonArray(new JsonObject { ["ConfigurationProfileID"] = body["ConfigurationProfileID"]?.DeepClone() });
                    DeviceInfo["IsCommissioned"] = true;
                    Reply(context, 200, asset);
                    return;
                case "GET /Read_NamePlate":
                    Reply(context, 200, Nameplate.DeepClone());
                    return;
                case "POST /Write_NamePlate":
                    Nameplate = body.DeepClone();
                    Reply(context, 200, JsonValue.Create("OK"));
                    return;
                case "GET /TriggerMeasurement":
                    if (!IsAuthorized(request)) break;
                    TriggeredMeasurements++;
                    Reply(context, 200, null);
                    return;
                case "GET /Get_measurement_interval":
                    if (!IsAuthorized(request)) break;
                    Reply(context, 200, new JsonObject { ["Interval"] = MeasurementInterval });
                    return;
                default:
                    Reply(context, 404, null);
                    return;
            }

            Reply(context, 401, null);
        }

        private bool IsAuthorized(HttpListenerRequest request)
        {
            return _token != null && request.Headers["Authorization"] == "Bearer " + _token;
        }

        private static void Reply(HttpListenerContext context, int statusCode, JsonNode content)
        {
            context.Response.StatusCode = statusCode;
            if (content != null)
            {
                var bytes = Encoding.UTF8.GetBytes(content.ToJsonString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }
    }
}
