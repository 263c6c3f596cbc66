// Stands in for the SmartSensor cloud API: the asset type package drop (asset types and their properties), kept as configuration in files/packagedrop.json,
// with each configuration profile's measurement types (files/measurementtypes.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Firmware;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        private static void MapPackageDrop(WebApplication app)
        {
            app.MapGet("/AssetType/PackageDrop", () =>
            {
                var packageDrop = PackageDrop();
                var measurementTypes = MeasurementTypes();
                foreach (var sensorType in packageDrop.sensorTypes ?? new List<PackageDropSensorTypeDTO>())
                    foreach (var profile in sensorType.configurationProfiles ?? new List<PackageDropConfigurationProfileDTO>())
                        profile.measurementTypes = measurementTypes.GetValueOrDefault(sensorType.sensorTypeID)?.Where(p => p.assetTypeID == profile.assetTypeID)
                            .ToList<FirmwareMeasurementTypeResponseDTO>(); // its sensor type's measurement types on its asset type
                return Json(packageDrop);
            });
        }

        private static PackageDropDTO PackageDrop() => DataFile<PackageDropDTO>("packagedrop.json");

        /// <summary>One of the data files the cloud serves from (files/ beside the program), read as JSON.</summary>
        private static T DataFile<T>(string name) =>
            JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "files", name)));
    }
}
