// Stands in for the SmartSensor cloud API: a new sensor replacing the one of a monitored asset, and the asset's configuration profiles.
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        private static void MapReplaceSensor(WebApplication app, CloudStore store, string firmwareFolder)
        {
            app.MapPut("/api/v2/assets/{assetID}/sensor", async (int assetID, HttpRequest request) =>
            {
                var replace = await Body<SensorReplaceRequestDTO>(request);
                var asset = store.Assets.FirstOrDefault(p => p.assetID == assetID);
                if (asset == null)
                    return NotFound("Asset not found");
                if (!store.Sensors.TryGetValue(replace.sensorIdentifier ?? string.Empty, out var sensor) || sensor.isCommissioned)
                    return Error(400, "The sensor is not registered or already assigned");
                if (asset.sensor != null && store.Sensors.TryGetValue(asset.sensor.sensorIdentifier, out var old))
                    old.isCommissioned = false;
                asset.sensorTypeID = replace.sensorTypeID;
                asset.sensor = AssignSensor(sensor, replace.firmwareVersion);
                asset.firmwareUpdate = FirmwareUpdate(firmwareFolder, replace.sensorTypeID, replace.firmwareVersion);
                asset.configurationProfiles = ConfigurationProfiles(replace.configurationProfileIDs?.Select(i => (int?)i)) ?? asset.configurationProfiles;
                return Json(asset);
            });
        }

        /// <summary>The sensor's active subscription; one never activated is on the basic subscription.</summary>
        private static SensorActiveSubscriptionResponseDTO Subscription(SensorDetailResponseDTO sensor) => sensor.subscription ?? new SensorActiveSubscriptionResponseDTO { isBasicSubscription = true };

        /// <summary>The profiles of the package drop's sensor types with the given ids.</summary>
        private static IList<ConfigurationProfileDTO> ConfigurationProfiles(IEnumerable<int?> ids)
        {
            var profiles = ids == null ? null : PackageDrop().sensorTypes?.SelectMany(t => t.configurationProfiles ?? new List<DRAVEVIO.DataTransferObjects.AssetType.PackageDropConfigurationProfileDTO>()).ToList();
            return ids?.Select(id => profiles?.FirstOrDefault(p => p.configurationProfileID == id))
                .Where(p => p != null).Select(p => new ConfigurationProfileDTO { configurationProfileID = p.configurationProfileID, configurationProfileName = p.configurationProfileName, isVisible = p.isVisible, minimumFirmwareVersion = p.minimumFirmwareVersion }).ToList();
        }
    }
}
