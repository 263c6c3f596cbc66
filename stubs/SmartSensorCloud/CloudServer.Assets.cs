// Stands in for the SmartSensor cloud API: assets, asset groups and types (the /api/vN routes the app calls).
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.User;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        private static void MapAssets(WebApplication app, CloudStore store, string firmwareFolder)
        {
            IResult WithAsset(int assetId, Func<AssetExtendedResponseDTO, IResult> action)
            {
                var asset = store.Assets.FirstOrDefault(p => p.assetID == assetId);
                return asset == null ? NotFound("Asset not found") : action(asset);
            }

            app.MapGet("/api/v1/Assets", (int? organizationId) => Json(OrganizationAssets(store, organizationId).Select(p => Served(p, firmwareFolder))));
            app.MapGet("/api/v1/AssetsWithHealthInfo", (int? organizationId) => Json(OrganizationAssets(store, organizationId).Where(p => p.sensor != null).Select(p => Served(p, firmwareFolder)))); // the monitored ones
            app.MapPost("/api/v3/assets", async (HttpRequest request) =>
            {
                var asset = new AssetExtendedResponseDTO
                {
                    assetID = store.NextId(), createdOn = DateTime.UtcNow, healthStatus = new HealthStatusDTO { healthCode = AssetHealthStatus.Undefined },
                    assetPictures = new List<AssetPictureResponseDTO>(), assetProperties = new List<AssetPropertyValueResponseDTO>(), measurements = new List<AssetMeasurementResponseDTO>()
                };
                Commission(store, asset, await Body<AssetAddRequestDTO>(request));
                store.Assets.Add(asset);
                return Json(Served(asset, firmwareFolder));
            });
            app.MapPut("/api/v2/assets/{assetID}/commissionunmonitored", async (int assetID, HttpRequest request) =>
            {
                var add = await Body<AssetAddRequestDTO>(request);
                return WithAsset(assetID, asset => Json(Served(Commission(store, asset, add), firmwareFolder)));
            });
            app.MapPut("/api/v2/assets/{assetID}", async (int assetID, HttpRequest request) =>
            {
                var edit = await Body<AssetEditRequestDTO>(request);
                return WithAsset(assetID, asset =>
                {
                    asset.assetName = edit.assetName ?? asset.assetName;
                    asset.serialNumber = edit.serialNumber ?? asset.serialNumber;
                    asset.description = edit.description ?? asset.description;
                    asset.plantID = edit.plantID ?? asset.plantID;
                    asset.plantName = store.Plants.FirstOrDefault(p => p.plantID == asset.plantID)?.plantName;
                    asset.isFavourite = edit.isFavourite ?? asset.isFavourite;
                    asset.locationLatitude = edit.locationLatitude ?? asset.locationLatitude;
                    asset.locationLongitude = edit.locationLongitude ?? asset.locationLongitude;
                    if (edit.firmwareVersion != null && asset.sensor != null)
                        asset.sensor.firmwareVersion = edit.firmwareVersion;
                    if (edit.assetProperties != null)
                        asset.assetProperties = asset.assetProperties.Where(p => edit.assetProperties.All(e => e.assetPropertyType != p.assetPropertyType))
                            .Concat(LastPerType(edit.assetProperties)).ToList();
                    asset.lastUpdatedOn = DateTime.UtcNow;
                    return Json(Served(asset, firmwareFolder));
                });
            });
            app.MapDelete("/api/v2/assets/{assetID}", (int assetID) => WithAsset(assetID, asset =>
            {
                store.Assets.Remove(asset);
                if (asset.sensor != null && store.Sensors.TryGetValue(asset.sensor.sensorIdentifier, out var sensor))
                    sensor.isCommissioned = false; // a deleted asset frees its sensor
                return Results.Ok();
            }));
            app.MapPost("/api/v1/Assets/{assetID}/Pictures", async (int assetID, HttpRequest request) =>
            {
                var add = await Body<AssetPictureRequestDTO>(request);
                return WithAsset(assetID, asset =>
                {
                    if (add.pictureType is AssetPictureType.AssetImage or AssetPictureType.NameplateImage) // one picture per default type: the new one replaces the earlier
                        foreach (var earlier in asset.assetPictures.Where(p => p.pictureType == add.pictureType).ToList())
                        {
                            store.Files.Remove("pictures/" + earlier.uniqueId);
                            asset.assetPictures.Remove(earlier);
                        }
                    store.Files["pictures/" + add.uniqueId] = Convert.FromBase64String(add.fileContent ?? string.Empty);
                    var picture = new AssetPictureResponseDTO
                    {
                        uniqueId = add.uniqueId, pictureType = add.pictureType, timestamp = DateTime.UtcNow,
                        picturePath = Enum.GetValues<PictureSize>().Select(size => new AssetPicturePathResponseDTO { path = $"{BlobHost}/pictures/{add.uniqueId}", size = size }).ToList()
                    };
                    asset.assetPictures.Add(picture);
                    return Json(picture);
                });
            });
            app.MapDelete("/api/v2/assets/{assetId}/picture/{uniqueID}", (int assetId, string uniqueID) => WithAsset(assetId, asset =>
            {
                store.Files.Remove("pictures/" + uniqueID);
                return asset.assetPictures.RemoveAll(p => p.uniqueId == uniqueID) > 0 ? Results.Ok() : NotFound("Picture not found");
            }));
            app.MapPost("/api/v1/AssetsForUsers/{assetID}", (int assetID) => WithAsset(assetID, asset => Favourite(asset, true)));
            app.MapDelete("/api/v1/AssetsForUsers/{assetID}", (int assetID) => WithAsset(assetID, asset => Favourite(asset, false)));
            app.MapPut("/api/v2/assets/{assetID}/responsibility", async (int assetID, HttpRequest request) =>
            {
                var transfer = await Body<AssetToGroupRequestDTO>(request);
                return WithAsset(assetID, asset =>
                {
                    asset.assetGroupID = transfer.assetGroupID;
                    return Results.Ok();
                });
            });
            app.MapPut("/api/v2/assets/{assetID}/responsibility/me", (int assetID) => WithAsset(assetID, asset =>
            {
                asset.assetResponsibleID = store.UserId(store.SignedInUser);
                asset.assetResponsibleName = store.SignedInUser;
                return Results.Ok();
            }));
            app.MapPut("/api/v2/assets/{assetID}/firmware", async (int assetID, HttpRequest request) =>
            {
                var version = await new System.IO.StreamReader(request.Body).ReadToEndAsync(); // the version as plain text
                return WithAsset(assetID, asset =>
                {
                    if (asset.sensor == null)
                        return NotFound("No sensor on asset");
                    asset.sensor.firmwareVersion = version;
                    asset.firmwareUpdate = FirmwareUpdate(firmwareFolder, asset.sensorTypeID ?? 0, version);
                    if (store.Sensors.TryGetValue(asset.sensor.sensorIdentifier, out var sensor)) // the sensor's own record runs it too
                    {
                        sensor.firmwareVersion = version;
                        sensor.firmwareUpdate = asset.firmwareUpdate;
                    }
                    return Json(asset.firmwareUpdate);
                });
            });
            app.MapGet("/api/v1/Assets/ProductInfo/{serialNumber}", (string serialNumber) =>
            {
                var asset = AssetBySerialNumber(store, serialNumber);
                if (asset == null)
                    return NotFound("Product not found");
                var assetType = PackageDrop().assetTypes.FirstOrDefault(p => p.assetTypeID == asset.assetType?.assetTypeID); // names and texts as the dashboard shows them
                return Json(new[]
                {
                    new KeyValueResponseDTO { key = "Asset name", value = asset.assetName },
                    new KeyValueResponseDTO { key = "Asset type", value = assetType?.assetTypeName ?? asset.assetType?.assetTypeID.ToString() },
                    new KeyValueResponseDTO { key = "Description", value = asset.description }
                }.Concat(asset.assetProperties.Select(p => new KeyValueResponseDTO
                {
                    key = assetType?.assetProperties?.FirstOrDefault(t => t.assetPropertyType == p.assetPropertyType)?.assetPropertyName ?? p.assetPropertyType,
                    value = MountingTexts.GetValueOrDefault(p.assetPropertyValue ?? string.Empty, p.assetPropertyValue)
                })));
            });
            app.MapGet("/api/v1/Assets/SparePartsInfo/{serialNumber}", (string serialNumber) =>
                AssetBySerialNumber(store, serialNumber) is { } asset ? Json(SpareParts(asset)) : NotFound("Product not found"));

            app.MapGet("/AssetGroup", (int organizationId) => Json(OrganizationAssets(store, organizationId).Where(p => p.assetGroupID > 0).Select(p => p.assetGroupID.Value)
                .Concat(store.AssetGroups.GetValueOrDefault(organizationId) ?? new int[0]).Distinct()
                .Select(id => new AssetGroupWithCountResponseDTO { assetGroupID = id, assetGroupName = $"Group {id}", assetCount = OrganizationAssets(store, organizationId).Count(p => p.assetGroupID == id),
                    organization = new UserOrganizationResponseDTO { organizationID = organizationId, organizationName = OrganizationName(store, organizationId) } })));
            app.MapGet("/AssetType", () => Json(PackageDrop().assetTypes.Select(p => new AssetTypeDTO { assetTypeID = p.assetTypeID, assetTypeName = p.assetTypeName })));
        }

        /// <summary>The mounting values' texts, as the app's MountingItemShort_ texts read (the others, Top, Portrait ..., read as they are).</summary>
        private static readonly Dictionary<string, string> MountingTexts = new Dictionary<string, string>
        {
            ["FootMount"] = "Foot mount", ["FlangeMount"] = "Flange mount", ["FaceMount"] = "Face mount",
            ["FootMountFlangeMount"] = "Foot and flange mount", ["FootMountFaceMount"] = "Foot and face mount"
        };

        /// <summary>The asset as it is served: with the update the firmware folder holds for the firmware its sensor runs.</summary>
        private static AssetExtendedResponseDTO Served(AssetExtendedResponseDTO asset, string firmwareFolder)
        {
            if (asset.sensor?.firmwareVersion != null)
                asset.firmwareUpdate = FirmwareUpdate(firmwareFolder, asset.sensorTypeID ?? 0, asset.sensor.firmwareVersion);
            return asset;
        }

        private static AssetExtendedResponseDTO AssetBySerialNumber(CloudStore store, string serialNumber) =>
            store.Assets.FirstOrDefault(p => string.Equals(p.serialNumber, serialNumber, StringComparison.OrdinalIgnoreCase));

        /// <summary>The sensor, now commissioned with the firmware it runs, as the asset that it monitors shows it.</summary>
        private static SensorDetailsResponseDTO AssignSensor(SensorDetailResponseDTO sensor, string firmwareVersion)
        {
            sensor.isCommissioned = true;
            sensor.firmwareVersion = firmwareVersion;
            return new SensorDetailsResponseDTO { sensorIdentifier = sensor.sensorIdentifier, firmwareVersion = firmwareVersion, commissioningDate = DateTime.UtcNow, properties = sensor.properties, features = new List<SensorFeatureValueResponseDTO>(), subscription = Subscription(sensor) };
        }

        private static IEnumerable<AssetExtendedResponseDTO> OrganizationAssets(CloudStore store, int? organizationId) =>
            store.Assets.Where(p => organizationId == null || p.organization.organizationID == organizationId);

        private static AssetExtendedResponseDTO Commission(CloudStore store, AssetExtendedResponseDTO asset, AssetAddRequestDTO add)
        {
            asset.uniqueID = add.uniqueID ?? asset.uniqueID;
            asset.assetName = add.assetName;
            asset.serialNumber = add.serialNumber;
            asset.description = add.description;
            asset.plantID = add.plantID;
            asset.plantName = store.Plants.FirstOrDefault(p => p.plantID == add.plantID)?.plantName;
            asset.assetType = new AssetTypeDTO { assetTypeID = add.assetTypeID };
            asset.sensorTypeID = add.sensorTypeID;
            asset.assetGroupID = add.assetGroupID ?? 0; // no group: the user's own assets, the app's "My assets" (0)
            asset.isFavourite = add.isFavourite;
            asset.locationLatitude = add.locationLatitude;
            asset.locationLongitude = add.locationLongitude;
            asset.organization = new UserOrganizationResponseDTO { organizationID = add.organizationID, organizationName = OrganizationName(store, add.organizationID) };
            asset.assetProperties = LastPerType(add.assetProperties ?? new List<AssetPropertyValueRequestDTO>()).ToList();
            asset.lastUpdatedOn = DateTime.UtcNow;
            asset.configurationProfiles = ConfigurationProfiles(add.configurationProfileIDs);
            asset.isMonitored = !string.IsNullOrEmpty(add.sensorIdentifier);
            if (asset.isMonitored)
            {
                asset.sensor = AssignSensor(Sensor(store, add.sensorIdentifier, add.sensorTypeID ?? 0), add.firmWareVersion);
            }
            return asset;
        }

        /// <summary>The asset's properties as the cloud keeps them: one value per property type, the last one the request gives.</summary>
        private static IEnumerable<AssetPropertyValueResponseDTO> LastPerType(IEnumerable<AssetPropertyValueRequestDTO> properties) =>
            properties.GroupBy(p => p.assetPropertyType).Select(p => new AssetPropertyValueResponseDTO { assetPropertyType = p.Key, assetPropertyValue = p.Last().assetPropertyValue?.ToString() });

        private static IResult Favourite(AssetExtendedResponseDTO asset, bool isFavourite)
        {
            asset.isFavourite = isFavourite;
            return Results.Ok();
        }

        private static PlantWithHealthResponseDTO WithHealth(CloudStore store, PlantResponseDTO plant)
        {
            var result = Copy<PlantWithHealthResponseDTO>(plant);
            var health = store.Assets.Where(p => p.plantID == plant.plantID).Select(p => p.healthStatus.healthCode).DefaultIfEmpty(AssetHealthStatus.Undefined).Max();
            result.healthStatus = new HealthStatusDTO { healthCode = health };
            return result;
        }
    }
}
