// Stands in for the SmartSensor cloud API: what the asset views read (an asset's latest measurements, measurement quality and the health it gives, spare parts).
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
        /// <summary>Keeps on the asset the latest value of each measurement type loaded for it (as its sensor type lists the type), and the health their health intervals give.</summary>
        private static void KeepLatestMeasurements(CloudStore store, int assetId)
        {
            var asset = store.Assets.FirstOrDefault(p => p.assetID == assetId);
            if (asset == null)
                return;
            var listedTypes = MeasurementTypes().GetValueOrDefault(asset.sensorTypeID ?? 0);
            asset.measurements = store.Measurements.Where(p => p.AssetId == assetId).GroupBy(p => p.Code).Select(type =>
            {
                var latest = type.OrderBy(p => p.Time).Last();
                var listed = listedTypes?.OrderBy(p => p.assetTypeID != asset.assetType?.assetTypeID).FirstOrDefault(p => p.measurementTypeCode == type.Key); // the entry of the asset's type first
                return new AssetMeasurementResponseDTO
                {
                    uniqueID = $"{assetId}-{type.Key}", measurementTypeCode = type.Key, measurementTypeID = MeasurementTypeId(store, type.Key), measurementTypeName = listed?.measurementTypeName ?? type.Key,
                    isVisible = listed?.isVisible ?? true, isHealthParameter = listed?.isHealthParameter == true, measurementTypePrecision = listed?.measurementTypePrecision ?? 0,
                    measurementTypeSequenceNo = listed?.measurementTypeSequenceNo ?? 0, measurementTypeUnitGroupID = listed?.measurementUnitGroup?.measurementUnitGroupID,
                    measurementTypeUnitGroupName = listed?.measurementUnitGroup?.measurementUnitGroupName, measurementValue = latest.Value, timeStamp = latest.Time,
                    healthStatus = new HealthStatusDTO { healthCode = Health(listed, latest.Value) }
                };
            }).ToList();
            asset.healthStatus = new HealthStatusDTO { healthCode = asset.measurements.Where(p => p.isHealthParameter).Select(p => p.healthStatus.healthCode).DefaultIfEmpty(AssetHealthStatus.Undefined).Max() };
        }

        private static int MeasurementTypeId(CloudStore store, string code)
        {
            if (!store.MeasurementTypeIds.TryGetValue(code, out var id))
            {
                do id = store.NextId(); while (store.MeasurementTypeIds.ContainsValue(id)); // beside the ids of the listed types
                store.MeasurementTypeIds[code] = id;
            }
            return id;
        }

        /// <summary>A value's health: that of its type's health interval it falls in (a type without intervals: healthy when its quality is normal).</summary>
        private static AssetHealthStatus Health(MeasurementTypeData type, string value)
        {
            if (Quality(value) != QualityFlag.Normal)
                return AssetHealthStatus.Undefined;
            var number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            return type?.healthIntervals == null ? AssetHealthStatus.Healthy
                : type.healthIntervals.FirstOrDefault(p => number >= p.valueFrom && number < p.valueTo)?.healthStatus?.healthCode ?? AssetHealthStatus.Undefined;
        }

        private static QualityFlag Quality(string value) =>
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? QualityFlag.Normal : QualityFlag.UnableToCalculate;

        /// <summary>The spare parts of a product: the bearings its nameplate (CoMo's or SmartSensor's) names.</summary>
        private static List<SparePartItemDTO> SpareParts(AssetExtendedResponseDTO asset)
        {
            string Property(string type) => asset.assetProperties.FirstOrDefault(p => p.assetPropertyType == type)?.assetPropertyValue;
            return new[] { ("DE", "DS"), ("NDE", "NDS"), ("Middle", null) }
                .Select(end => (End: end.Item1, Number: Property(end.Item2 == null ? "MiddleBearing" : end.Item1 + "BearingNumber") ?? Property($"Nameplate_{end.Item2}Bearing"),
                    Maker: Property(end.Item1 + "BearingManufacturer") ?? Property($"Nameplate_{end.Item2}_Manufacturer")))
                .Where(p => !string.IsNullOrEmpty(p.Number))
                .Select(p => new SparePartItemDTO { productName = $"{p.End} bearing {p.Number} [{p.Maker}]", partCode = p.Number }).ToList();
        }
    }
}
