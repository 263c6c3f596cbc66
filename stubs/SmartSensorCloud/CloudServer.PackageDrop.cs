// Stands in for the SmartSensor cloud API: the asset type package drop (asset types and their properties), kept as configuration in files/packagedrop.json.
using System;
using System.IO;
using DRAVEVIO.DataTransferObjects.AssetType;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        private static void MapPackageDrop(WebApplication app)
        {
            app.MapGet("/AssetType/PackageDrop", () => Json(PackageDrop()));
        }

        private static PackageDropDTO PackageDrop() => DataFile<PackageDropDTO>("packagedrop.json");

        /// <summary>One of the data files the cloud serves from (files/ beside the program), read as JSON.</summary>
        private static T DataFile<T>(string name) =>
            JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "files", name)));
    }
}
