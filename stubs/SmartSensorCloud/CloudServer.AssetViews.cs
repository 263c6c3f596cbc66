// Stands in for the SmartSensor cloud API: what the asset views read (an asset's latest measurements, measurement quality, spare parts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Measurement;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        /// <summary>Keeps on the asset the latest value of each measurement type loaded for it.</summary>
        private static void KeepLatestMeasurements(CloudStore store, int assetId)
        {
            var asset = store.Assets.FirstOrDefault(p => p.assetID == assetId);
            if (asset == null)
                return;
            asset.measurements = store.Measurements.Where(p => p.AssetId == assetId).GroupBy(p => p.Code).Select(type =>
            {
                var latest = type.OrderBy(p => p.Time).Last();
                return new AssetMeasurementResponseDTO
                {
                    uniqueID = $"{assetId}-{type.Key}", measurementTypeCode = type.Key, measurementTypeID = MeasurementTypeId(store, type.Key), measurementTypeName = type.Key,
                    isVisible = true, measurementValue = latest.Value, timeStamp = latest.Time, healthStatus = new HealthStatusDTO { healthCode = AssetHealthStatus.Undefined }
                };
            }).ToList();
        }

        private static int MeasurementTypeId(CloudStore store, string code)
        {
            if (!store.MeasurementTypeIds.TryGetValue(code, out var id))
                store.MeasurementTypeIds[code] = id = store.NextId();
            return id;
        }

        private static QualityFlag Quality(string value) =>
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? QualityFlag.Normal : QualityFlag.UnableToCalculate;

        /// <summary>The spare parts of a product: the bearings its nameplate names.</summary>
        private static List<SparePartItemDTO> SpareParts(AssetExtendedResponseDTO asset)
        {
            string Property(string type) => asset.assetProperties.FirstOrDefault(p => p.assetPropertyType == type)?.assetPropertyValue;
            return new[] { "DE", "NDE", "Middle" }
                .Select(end => (End: end, Number: Property(end == "Middle" ? "MiddleBearing" : end + "BearingNumber"), Maker: Property(end + "BearingManufacturer")))
                .Where(p => !string.IsNullOrEmpty(p.Number))
                .Select(p => new SparePartItemDTO { productName = $"{p.End} bearing {p.Number} [{p.Maker}]", partCode = p.Number }).ToList();
        }
    }
}
