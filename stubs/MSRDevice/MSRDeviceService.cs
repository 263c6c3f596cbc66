// Stand-in for the MSR (MACHsense-R) sensor's own web service, which the phone reaches after joining the sensor's WiFi network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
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
                    // as the sensor does with the platform's API key: the asset made in the cloud, the cloud's asset answered (its empty values left out)
                    var asset = body.AsObject().DeepClone().AsObject();
                    asset["uniqueID"] = Guid.NewGuid().ToString();
                    asset["sensorTypeID"] = 6;
                    asset["sensorIdentifier"] = _serialNumber;
                    asset["firmWareVersion"] = DeviceInfo["FirmwareVersion"].DeepClone();
                    asset["configurationProfileIDs"] = new JsonArray(body["ConfigurationProfileID"]?.DeepClone());
                    asset = WithoutNulls(Cloud(HttpMethod.Post, "api/v3/assets", asset)).AsObject();
                    asset["SensorIdentifier"] = _serialNumber;
                    DeviceInfo["IsCommissioned"] = true;
                    Reply(context, 200, asset);
                    return;
                case "GET /Read_NamePlate":
                    Reply(context, 200, Nameplate.DeepClone());
                    return;
                case "POST /Write_NamePlate":
                    Nameplate = body.DeepClone();
                    var assetId = (int?)body["Machine"]?["AssetId"] ?? 0;
                    if (DeviceInfo["Platform"] != null && assetId != 0)
                        Cloud(HttpMethod.Put, $"api/v2/assets/{assetId}", new JsonObject { ["assetProperties"] = AssetProperties(body["Machine"]) });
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

        /// <summary>The nameplate's machine values as the cloud's asset properties of a motor.</summary>
        private static readonly Dictionary<string, string> NameplateProperties = new Dictionary<string, string>
        {
            ["Voltage"] = "Nameplate_Voltage", ["Current"] = "Nameplate_Current", ["Speed"] = "Nameplate_Speed", ["PowerFact"] = "Nameplate_PowerFact",
            ["Power"] = "Nameplate_Power", ["LineFrequency"] = "Nameplate_LineFrequency", ["ShaftRotationType"] = "ShaftRotationType",
            ["DSBearing"] = "Nameplate_DSBearing", ["NDSBearing"] = "Nameplate_NDSBearing"
        };

        private static JsonArray AssetProperties(JsonNode machine)
        {
            var values = NameplateProperties.Where(p => !string.IsNullOrEmpty(machine[p.Key]?.ToString())).Select(p => (Type: p.Value, Value: machine[p.Key]));
            return new JsonArray(values.Select(p => (JsonNode)new JsonObject
            {
                ["assetPropertyType"] = p.Type,
                ["assetPropertyValue"] = p.Value.GetValueKind() == JsonValueKind.Number ? ((double)p.Value).ToString(CultureInfo.InvariantCulture) : p.Value.ToString()
            }).ToArray());
        }

        /// <summary>A call to the cloud the app set (its URL and API key), as the sensor makes it.</summary>
        private JsonNode Cloud(HttpMethod method, string path, JsonNode content)
        {
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(method, (string)DeviceInfo["Platform"]["Url"] + path) { Content = new StringContent(content.ToJsonString(), Encoding.UTF8, "application/json") };
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", (string)DeviceInfo["Platform"]["ApiKey"]);
                return JsonNode.Parse(client.Send(request).EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
            }
        }

        private static JsonNode WithoutNulls(JsonNode node)
        {
            if (node is JsonObject item)
                foreach (var property in item.ToList())
                    if (property.Value == null) item.Remove(property.Key);
                    else WithoutNulls(property.Value);
            else if (node is JsonArray items)
                foreach (var element in items) WithoutNulls(element);
            return node;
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
