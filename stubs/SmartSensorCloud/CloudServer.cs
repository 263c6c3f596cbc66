// Stands in for the SmartSensor cloud API: an in-memory ASP.NET Core server answering the endpoints the app calls.
// Start: dotnet run --project stubs/SmartSensorCloud -- --urls http://127.0.0.1:5080 [--FilesFolder DIR] [--FirmwareFolder DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.DataTransferObjects.Broadcast;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.TimeBasedAnalytics;
using DRAVEVIO.DataTransferObjects.User;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        private const string BlobHost = "https://smartsensor.blob.core.windows.net";

        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Starts the cloud in-process on the given address (e.g. http://127.0.0.1:5080).</summary>
        public static WebApplication Start(string url, params string[] args)
        {
            var app = Build(args.Concat(new[] { "--urls", url }).ToArray());
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var app = builder.Build();
            var store = new CloudStore();
            var filesFolder = app.Configuration["FilesFolder"] ?? Path.Combine(AppContext.BaseDirectory, "files");
            var firmwareFolder = app.Configuration["FirmwareFolder"] ?? Path.Combine(filesFolder, "firmware");
            var gate = new SemaphoreSlim(1);

            var pathBase = app.Configuration["PathBase"];
            if (!string.IsNullOrEmpty(pathBase))
                app.UsePathBase(pathBase);

            app.Use(async (context, next) =>
            {
                // a bearer token, where the app sends one, must be one this server issued and still valid; sign-in and time are open
                var authorization = context.Request.Headers.Authorization.ToString();
                string user = null;
                if (authorization.Length > 0 && !context.Request.Path.StartsWithSegments("/Auth") && (user = TokenUser(store, authorization)) == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await gate.WaitAsync();
                try
                {
                    store.SignedInUser = user ?? store.LastSignedInUser; // the request is answered for the user its token was issued to
                    await next();
                }
                finally { gate.Release(); }
            });

            foreach (var type in MeasurementTypes().Values.SelectMany(p => p))
                store.MeasurementTypeIds[type.measurementTypeCode] = type.measurementTypeID;
            foreach (var pdf in Directory.Exists(Path.Combine(filesFolder, "broadcasts")) ? Directory.GetFiles(Path.Combine(filesFolder, "broadcasts"), "*.pdf") : new string[0])
                store.Broadcasts.Add(new BroadcastMessageResponseDTO
                {
                    BroadcastMessageID = store.NextId(), CreatedOn = DateTime.UtcNow, StartDate = DateTime.UtcNow.Date, EndDate = DateTime.UtcNow.Date.AddYears(1),
                    MessagePath = $"{BlobHost}/broadcasts/{Path.GetFileName(pdf)}"
                });

            MapAuthAndUser(app, store);
            MapPlantsAndEvents(app, store);
            MapSensorsAndData(app, store, firmwareFolder);
            MapAssets(app, store, firmwareFolder);
            MapPackageDrop(app);
            MapReplaceSensor(app, store, firmwareFolder);

            app.MapGet("/Files/{**path}", (string path) =>
            {
                if (store.Files.TryGetValue(path, out var bytes))
                    return Results.Bytes(bytes, "application/octet-stream");
                var file = Path.GetFullPath(Path.Combine(filesFolder, path));
                return file.StartsWith(Path.GetFullPath(filesFolder)) && File.Exists(file) ? Results.File(file, "application/octet-stream") : NotFound("File not found");
            });

            return app;
        }

        private static void MapAuthAndUser(WebApplication app, CloudStore store)
        {
            app.MapGet("/Auth/UTCTime", () => Json(new UTCTimeStampResponseDTO { UTCTime = DateTime.UtcNow }));

            // sign-in stand-in: any client/user is let in; a refresh token must be one this server issued (and stays its user's);
            // a user gets the claims of their organization (its creator is its admin) and is a managed user if the setting ManagedUsers names them
            var managedUsers = (app.Configuration["ManagedUsers"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            app.MapPost("/Auth/BearerOAuth2", async (HttpRequest request) =>
            {
                var login = await Body<OAuth2LoginRequestDTO>(request);
                string user = null;
                if (login.grant_type == GrantType.refresh_token && !store.RefreshTokens.Remove(login.refresh_token ?? string.Empty, out user))
                    return Results.Unauthorized();
                user ??= login.username ?? IdTokenEmail(login.id_token);
                store.LastSignedInUser = user ?? store.LastSignedInUser;
                var name = store.SignedInUser = user ?? login.client_id ?? "user";

                var response = new OAuth2LoginResponseDTO
                {
                    access_token = Guid.NewGuid().ToString("N"), refresh_token = Guid.NewGuid().ToString("N"), token_type = "bearer",
                    expires_in = 3600, scope = login.scope, timestamp = DateTime.UtcNow, api_url = $"{request.Scheme}://{request.Host}{request.PathBase}",
                    user_claims = new Dictionary<ClaimType, object> { { ClaimType.UserID, store.UserId(name) }, { ClaimType.UserName, name } }
                };
                if (user != null) // a client's sign-in is no user's: no organization
                {
                    response.user_claims[ClaimType.OrganizationID] = store.Organization.organizationID;
                    response.user_claims[ClaimType.OrganizationName] = store.Organization.organizationName;
                    response.user_claims[ClaimType.IsPrivateOrganization] = store.Organization.isPrivateOrgarnization;
                    response.user_claims[ClaimType.IsOrganizationAdmin] = store.AllOrganizations.Any(p => p.Organization == store.Organization && p.Creator == user);
                    response.user_claims[ClaimType.UserRegistrationType] = managedUsers.Contains(user, StringComparer.OrdinalIgnoreCase) ? UserRegistrationType.ManagedExternalUser : UserRegistrationType.SelfRegisteredUser;
                }
                store.AccessTokens[response.access_token] = (name, response.timestamp.Value.AddSeconds(response.expires_in));
                store.RefreshTokens[response.refresh_token] = user;
                return Json(response);
            });

            app.MapPost("/Device", async (HttpRequest request) => Received(store, await Body<DeviceRegisterRequestDTO>(request)));
            app.MapGet("/Device/FirmwareXamarinVersion", (string version, string applicationVersion) =>
            {
                var latest = app.Configuration["LatestAppVersion"];
                bool hasUpdate = latest != null && Version.TryParse(applicationVersion, out var current) && Version.Parse(latest) > current;
                return Json(new ApplicationUpdateResponseDTO { hasUpdate = hasUpdate, applicationURL = hasUpdate ? app.Configuration["LatestAppUrl"] : null });
            });
            app.MapPost("/Common/AppLog", async (HttpRequest request) => Received(store, await Body<AppLogRequestDTO>(request)));

            app.MapGet("/UserProfile", () => Json(store.Profile));
            app.MapPost("/UserProfile", (MeasurementUnitStandard standard) =>
            {
                store.Profile.userMeasurementUnits = UserMeasurementUnits(_ => standard);
                return Results.Ok();
            });
            app.MapPut("/UserProfile", async (HttpRequest request) =>
            {
                var edit = await Body<UserProfileRequestDTO>(request);
                if (edit.userMeasurementUnits != null)
                    store.Profile.userMeasurementUnits = UserMeasurementUnits(id => edit.userMeasurementUnits.FirstOrDefault(p => p.measurementUnitGroupID == id)?.measurementUnitStandard
                        ?? store.Profile.userMeasurementUnits.FirstOrDefault(p => p.measurementUnitGroupID == id)?.measurementUnitStandard ?? MeasurementUnitStandard.Metric);
                if (edit.selectedLanguageCode != null)
                    store.Profile.userLanguage = new UserLanguageResponseDTO { languageCode = edit.selectedLanguageCode };
                store.Profile.disableNotifications = edit.disableNotifications ?? store.Profile.disableNotifications;
                store.Profile.useReducedSizeForPictures = edit.useReducedSizeForPictures ?? store.Profile.useReducedSizeForPictures;
                return Results.Ok();
            });
            app.MapDelete("/Notification/User/Broadcast/{id}", (int id) =>
                store.Profile.broadcastMessages.RemoveAll(p => p.BroadcastMessageID == id) > 0 ? Results.Ok() : NotFound("Broadcast message not found"));

            // organizations: 406 unknown name, 409 name taken, 412 not allowed (codes the app tests for)
            app.MapPut("/User/Organization", async (HttpRequest request) =>
            {
                var name = (await Body<UserOrganizationRequestDTO>(request)).organizationName ?? string.Empty;
                return store.Organizations.TryGetValue(name, out var organization) ? Json(store.Join(organization)) : Error(406, "Organization does not exist");
            });
            app.MapPost("/User/Organization", async (HttpRequest request) =>
            {
                var name = (await Body<UserOrganizationRequestDTO>(request)).organizationName;
                return string.IsNullOrWhiteSpace(name) || store.Organizations.ContainsKey(name) ? Error(409, "Organization already exists")
                    : Json(store.Join(store.NewOrganization(name, false)));
            });
            app.MapPost("/User/OrganizationReference", async (HttpRequest request) =>
            {
                var email = (await Body<UserOrganizationReferenceRequestDTO>(request)).emailAddress ?? string.Empty;
                var domain = email.Contains('@') ? email.Substring(email.IndexOf('@') + 1) : string.Empty;
                if (domain.Length == 0)
                    return Error(412, "Invalid email address");
                return Json(store.Join(store.Organizations.TryGetValue(domain, out var organization) ? organization : store.NewOrganization(domain, false)));
            });
            app.MapPost("/User/PrivateOrganization", () => Json(store.Join(store.NewOrganization("Private organization", true))));
            app.MapPut("/User/PrivateOrganization", async (HttpRequest request) =>
            {
                var name = (await Body<UserOrganizationRequestDTO>(request)).organizationName;
                if (!store.Organization.isPrivateOrgarnization)
                    return Error(412, "Organization is not private");
                if (string.IsNullOrWhiteSpace(name) || store.Organizations.ContainsKey(name))
                    return Error(409, "Organization already exists");
                store.Organization.organizationName = name;
                store.Organization.isPrivateOrgarnization = false;
                store.Organizations[name] = store.Organization;
                return Json(store.Join(store.Organization));
            });
            app.MapGet("/User/OrganizationHistory", () => Json(store.OrganizationHistory));
            app.MapPost("/User/Delete", () =>
            {
                store.ResetUser();
                return Results.Ok();
            });
        }

        private static void MapPlantsAndEvents(WebApplication app, CloudStore store)
        {
            app.MapGet("/Plant", (int? organizationId) => Json(store.Plants.Where(p => organizationId == null || p.organization.organizationID == organizationId)));
            app.MapGet("/Plant/Health", (int? organizationId) => Json(store.Plants
                .Where(p => organizationId == null || p.organization.organizationID == organizationId)
                .Select(p => WithHealth(store, p))));
            app.MapPost("/Plant", async (HttpRequest request) =>
            {
                var add = await Body<PlantAddRequestDTO>(request);
                var plant = Copy<PlantResponseDTO>(add);
                plant.plantID = store.NextId();
                plant.industryTypeName = PackageDrop().industryTypes.FirstOrDefault(p => p.industryTypeID == add.industryTypeID)?.industryTypeName;
                plant.organization = new UserOrganizationResponseDTO { organizationID = add.organizationID, organizationName = OrganizationName(store, add.organizationID) };
                store.Plants.Add(plant);
                return Json(plant);
            });
            app.MapGet("/Plant/GetNearBySiteAssets/{latitude}/{longitude}", (string latitude, string longitude) =>
                Json(store.Plants.Where(p => DistanceKm(latitude, longitude, p.locationLatitude, p.locationLongitude) < 5)));

            app.MapGet("/EventLog", (EventLogType eventLogType, bool? filterClosed, int? organizationId, bool? groupEvents) =>
            {
                var events = store.Events
                    .Where(p => organizationId == null || p.OrganizationId == organizationId)
                    .Select(p => p.Event)
                    .Where(p => eventLogType == EventLogType.All || p.eventTypeID == eventLogType)
                    .Where(p => filterClosed != true || p.isClosed != true)
                    .ToList();
                if (groupEvents != false)
                    events = events.GroupBy(p => (p.assetID, p.isClosed == true ? p.eventLogID : 0)).Select(group => // an asset's open events in one card, each closed one its own history entry
                    {
                        var latest = Copy<EventLogResponseDTO>(group.OrderBy(p => p.eventLogCreatedOn).Last());
                        latest.countOfEventLogs = group.Count();
                        latest.eventLogIDList = group.Select(p => p.eventLogID).ToList();
                        return latest;
                    }).ToList();
                return Json(events);
            });
            app.MapPost("/EventLog", async (HttpRequest request) => Json(AddEvent(store, Copy<EventLogResponseDTO>(await Body<EventLogAddRequestDTO>(request)))));
            app.MapPost("/EventLog/Comment", async (HttpRequest request) =>
            {
                var comment = await Body<EventLogCommentRequestDTO>(request);
                var eventLog = FindEvent(store, comment.eventLogID);
                if (eventLog == null)
                    return NotFound("Event log not found");
                eventLog.comments.Add(NewComment(store, comment.comment));
                return Results.Ok();
            });
            app.MapPost("/EventLog/SupportRequest", async (HttpRequest request) =>
            {
                var support = await Body<EventLogCommentRequestDTO>(request);
                var eventLog = FindEvent(store, support.eventLogID);
                if (eventLog == null)
                    return NotFound("Event log not found");
                return Json(AddEvent(store, new EventLogResponseDTO
                {
                    assetID = eventLog.assetID, eventTypeID = eventLog.eventTypeID, eventLogSubTypeID = eventLog.eventLogSubTypeID,
                    eventLogDescription = support.comment, comments = new List<EventLogCommentResponseDTO> { NewComment(store, support.comment) }
                }));
            });
            app.MapPut("/EventLog/Close", async (HttpRequest request) =>
            {
                var close = await Body<EventLogListUpdateRequestDTO>(request);
                foreach (var eventLog in (close.eventLogIDList ?? new List<long>()).Select(id => FindEvent(store, id)).Where(p => p != null))
                {
                    eventLog.isClosed = true;
                    eventLog.closingReason = close.closingReason;
                    if (!string.IsNullOrEmpty(close.comment))
                        eventLog.comments.Add(NewComment(store, close.comment));
                }
                return Results.Ok();
            });
        }

        private static void MapSensorsAndData(WebApplication app, CloudStore store, string firmwareFolder)
        {
            app.MapGet("/Sensor/{sensorID}", (string sensorID) =>
            {
                if (!store.Sensors.TryGetValue(sensorID, out var sensor))
                    return NotFound("Sensor not found");
                if (sensor.firmwareVersion != null)
                    sensor.firmwareUpdate = FirmwareUpdate(firmwareFolder, sensor.sensorType.sensorTypeID, sensor.firmwareVersion);
                return Json(sensor);
            });
            app.MapPost("/Sensor/Feature", async (HttpRequest request) =>
            {
                var features = await Body<SensorFeatureRequestDTO>(request);
                Sensor(store, features.sensorIdentifier, features.sensorTypeID);
                store.Received.Add(features);
                KeepFeatures(store, features);
                return Results.Ok();
            });
            app.MapPost("/Sensor/{sensorID}/AuthenticationID", async (string sensorID, int sensorTypeID, HttpRequest request) =>
            {
                var value = await Body<ValueRequestDTO>(request);
                var sensor = Sensor(store, sensorID, sensorTypeID);
                sensor.properties.RemoveAll(p => p.propertyKey == "AuthenticationID");
                sensor.properties.Add(new SensorPropertyValueResponseDTO { propertyKey = "AuthenticationID", propertyName = "AuthenticationID", propertyValue = value.value });
                return Results.Ok();
            });
            app.MapPost("/Sensor/{sensorID}/PassKey", async (string sensorID, int sensorTypeID, HttpRequest request) =>
            {
                Sensor(store, sensorID, sensorTypeID);
                store.SensorPassKeys[sensorID] = (await Body<ValueRequestDTO>(request)).value;
                return Results.Ok();
            });
            app.MapPost("/Sensor/{sensorID}/Subscription", (string sensorID, string activationCode) =>
            {
                if (!store.Sensors.TryGetValue(sensorID, out var sensor))
                    return NotFound("Sensor not found");
                if (string.IsNullOrWhiteSpace(activationCode))
                    return Error(405, "Invalid subscription");
                sensor.subscription = new SensorActiveSubscriptionResponseDTO { activationCode = activationCode, startDate = DateTime.UtcNow, endDate = DateTime.UtcNow.AddYears(1) };
                return Json(sensor.subscription);
            });
            app.MapPut("/Sensor/{sensorID}/Firmware", (string sensorID, int sensorTypeID, string firmwareVersion) =>
            {
                var sensor = Sensor(store, sensorID, sensorTypeID);
                sensor.firmwareVersion = firmwareVersion;
                sensor.firmwareUpdate = FirmwareUpdate(firmwareFolder, sensorTypeID, firmwareVersion);
                return Json(sensor.firmwareUpdate);
            });

            // firmware files named <sensorTypeID>_<version>.<ext>; ids follow sensor type and version
            app.MapGet("/Firmware/Details", () =>
            {
                var measurementTypes = MeasurementTypes();
                return Json(Firmwares(firmwareFolder).Select(p => new FirmwareDetailsExtendedResponseDTO
                {
                    firmwareID = p.Id, firmwareVersion = p.Version, firmwarePath = Path.GetFileName(p.File), sensorType = new SensorTypeDTO { sensorTypeID = p.SensorTypeId },
                    sensorFeatures = FirmwareFeatures(p.SensorTypeId, p.Version), measurementTypes = measurementTypes.GetValueOrDefault(p.SensorTypeId)?.ToList<FirmwareMeasurementTypeResponseDTO>()
                }));
            });
            app.MapGet("/Firmware/FOTA/{firmwareId}", (int firmwareId) =>
            {
                var firmware = Firmwares(firmwareFolder).FirstOrDefault(p => p.Id == firmwareId);
                return firmware.File == null ? NotFound("Firmware not found")
                    : Json(new FirmwareFileResponseDTO { fileName = Path.GetFileName(firmware.File), firmwareContent = Convert.ToBase64String(File.ReadAllBytes(firmware.File)) });
            });

            app.MapGet("/Measurement/Unit", () => Json(MeasurementUnits()));
            app.MapPost("/Measurement/Load", async (HttpRequest request) =>
            {
                var load = await Body<MeasurementAddRequestDTO>(request);
                foreach (var trend in load.trendData ?? new List<TrendMeasurementRequestDTO>())
                    foreach (var value in (trend.trendValues ?? new List<MeasurementRequestDTO>()).Where(v => !store.Measurements.Any(p => p.AssetId == load.assetID && p.Code == v.measurementTypeCode && p.Time == trend.measurementCreatedOn)))
                        store.Measurements.Add((load.assetID, value.measurementTypeCode, trend.measurementCreatedOn, value.value));
                KeepLatestMeasurements(store, load.assetID);
                return Results.Ok();
            });
            app.MapGet("/Measurement/Value", (int assetID, string measurementTypes, string from, string to) =>
            {
                foreach (var code in store.Measurements.Select(p => p.Code).Distinct().ToList())
                    MeasurementTypeId(store, code);
                var types = (measurementTypes ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
                var listedTypes = MeasurementTypes().GetValueOrDefault(store.Assets.FirstOrDefault(p => p.assetID == assetID)?.sensorTypeID ?? 0); // as the asset's sensor type lists them
                return Json(store.MeasurementTypeIds.Where(p => types.Contains(p.Key) || types.Contains(p.Value.ToString()))
                    .Select(type => (Id: type.Value, Code: type.Key, Listed: listedTypes?.FirstOrDefault(p => p.measurementTypeCode == type.Key))).Select(type => new MeasurementsResponseDTO
                {
                    measurementTypeID = type.Id, measurementTypeCode = type.Code, measurementTypeName = type.Listed?.measurementTypeName ?? type.Code, measurementTypePrecision = type.Listed?.measurementTypePrecision ?? 0,
                    measurements = InRange(store, assetID, type.Code, from, to).Select(p => new MeasurementValueResponseDTO { measurementValue = p.Value, measurementCreated = p.Time, qualityFlag = Quality(p.Value) }).ToList()
                }));
            });
            app.MapGet("/Measurement/Average", (int assetID, string measurementTypeCode, string from, string to) =>
            {
                var values = InRange(store, assetID, measurementTypeCode, from, to).Select(p => double.TryParse(p.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : double.NaN).Where(p => !double.IsNaN(p)).ToList();
                return values.Count == 0 ? Error(412, "No measurements") : Json(values.Average());
            });
            app.MapPost("/TimeBasedAnalytics/{kpiType}", async (TimeBasedKPIType kpiType, HttpRequest request) =>
                Received(store, await Body<List<TimeBasedKPIRequestDTO>>(request)));
        }

        /// <summary>The e-mail address an OpenID id token is issued for.</summary>
        private static string IdTokenEmail(string idToken)
        {
            var payload = idToken?.Split('.').ElementAtOrDefault(1)?.Replace('-', '+').Replace('_', '/');
            return payload == null ? null : (string)JObject.Parse(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '='))))["email"];
        }

        /// <summary>The user (or client) a valid bearer token was issued to; none for a token this server did not issue or that expired.</summary>
        private static string TokenUser(CloudStore store, string authorization)
        {
            var token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null;
            return token != null && store.AccessTokens.TryGetValue(token, out var issued) && issued.Expires > DateTime.UtcNow ? issued.User : null;
        }

        private static EventLogResponseDTO AddEvent(CloudStore store, EventLogResponseDTO eventLog)
        {
            var asset = store.Assets.FirstOrDefault(p => p.assetID == eventLog.assetID);
            eventLog.eventLogID = store.NextId();
            eventLog.eventLogCreatedOn = DateTime.UtcNow;
            eventLog.eventLogCreatedByUserID = store.UserId(store.SignedInUser);
            eventLog.eventLogCreatedByUserName = store.SignedInUser;
            eventLog.isClosed = false;
            eventLog.countOfEventLogs = 1;
            eventLog.assetName = asset?.assetName;
            eventLog.eventDescription = eventLog.eventLogDescription;
            eventLog.comments = eventLog.comments ?? new List<EventLogCommentResponseDTO>();
            store.Events.Add((asset?.organization?.organizationID ?? store.Organization.organizationID.Value, eventLog));
            return eventLog;
        }

        private static EventLogResponseDTO FindEvent(CloudStore store, long id) => store.Events.Select(p => p.Event).FirstOrDefault(p => p.eventLogID == id);

        private static EventLogCommentResponseDTO NewComment(CloudStore store, string text) => new EventLogCommentResponseDTO { comment = text, timeStamp = DateTime.UtcNow, userID = store.UserId(store.SignedInUser), userName = store.SignedInUser };

        private static SensorDetailResponseDTO Sensor(CloudStore store, string sensorID, int sensorTypeID)
        {
            if (!store.Sensors.TryGetValue(sensorID, out var sensor))
                store.Sensors[sensorID] = sensor = new SensorDetailResponseDTO
                {
                    sensorIdentifier = sensorID, sensorType = new SensorTypeDTO { sensorTypeID = sensorTypeID },
                    properties = new List<SensorPropertyValueResponseDTO> { new SensorPropertyValueResponseDTO { propertyKey = "MAC", propertyName = "MAC", propertyValue = sensorID.Substring(1).Replace("-", "") } }, assetProperties = new List<DRAVEVIO.DataTransferObjects.Asset.AssetPropertyValueResponseDTO>()
                };
            return sensor;
        }

        private static List<(int Id, int SensorTypeId, string Version, string File)> Firmwares(string folder)
        {
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(p => p, StringComparer.Ordinal).ToList() : new List<string>();
            return files.Select((file, index) =>
            {
                var name = Path.GetFileNameWithoutExtension(file).Split('_', 2);
                var sensorType = int.TryParse(name[0], out var type) ? type : 0;
                // a firmware's own id, as the phone keeps downloaded files by it: from its sensor type and version
                var id = name.Length > 1 && Version.TryParse(name[1], out var version) ? sensorType * 1_000_000 + version.Major * 10_000 + version.Minor * 100 + Math.Max(version.Build, 0) : index + 1;
                return (id, sensorType, name.Length > 1 ? name[1] : string.Empty, file);
            }).ToList();
        }

        private static DRAVEVIO.DataTransferObjects.Asset.FirmwareUpdateResponseDTO FirmwareUpdate(string firmwareFolder, int sensorTypeId, string currentVersion)
        {
            var newest = Firmwares(firmwareFolder).Where(p => p.SensorTypeId == sensorTypeId && Version.TryParse(p.Version, out _))
                .OrderBy(p => Version.Parse(p.Version)).LastOrDefault();
            bool available = newest.File != null && (!Version.TryParse(currentVersion, out var current) || Version.Parse(newest.Version) > current);
            return new DRAVEVIO.DataTransferObjects.Asset.FirmwareUpdateResponseDTO
            {
                updateAvailable = available, updateFirmwareID = available ? newest.Id : (int?)null, updateFirmwareVersion = available ? newest.Version : null
            };
        }

        private static IEnumerable<(int AssetId, string Code, DateTime Time, string Value)> InRange(CloudStore store, int assetId, string code, string from, string to)
        {
            var start = string.IsNullOrEmpty(from) ? DateTime.MinValue : DateTime.Parse(from, null, System.Globalization.DateTimeStyles.RoundtripKind);
            var end = string.IsNullOrEmpty(to) ? DateTime.MaxValue : DateTime.Parse(to, null, System.Globalization.DateTimeStyles.RoundtripKind);
            return store.Measurements.Where(p => p.AssetId == assetId && p.Code == code && p.Time >= start && p.Time <= end);
        }

        private static string OrganizationName(CloudStore store, int? organizationId) =>
            store.AllOrganizations.FirstOrDefault(p => p.Organization.organizationID == organizationId).Organization?.organizationName;

        private static double DistanceKm(string latitude1, string longitude1, string latitude2, string longitude2)
        {
            double Parse(string value) => double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v * Math.PI / 180 : double.NaN;
            double lat1 = Parse(latitude1), lon1 = Parse(longitude1), lat2 = Parse(latitude2), lon2 = Parse(longitude2);
            var a = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin((lon2 - lon1) / 2), 2);
            return double.IsNaN(a) ? double.MaxValue : 12742 * Math.Asin(Math.Sqrt(a));
        }

        private static IResult Received(CloudStore store, object item)
        {
            store.Received.Add(item);
            return Results.Ok();
        }

        private static async Task<T> Body<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        private static int RemoveAll<T>(this IList<T> list, Func<T, bool> match)
        {
            var removed = list.Where(match).ToList();
            removed.ForEach(p => list.Remove(p));
            return removed.Count;
        }

        private static T Copy<T>(object source) => JObject.FromObject(source).ToObject<T>();

        private static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

        private static IResult NotFound(string message) => Error(StatusCodes.Status404NotFound, message);

        private static IResult Error(int statusCode, string message) => Results.Json(new { message }, statusCode: statusCode);
    }
}
