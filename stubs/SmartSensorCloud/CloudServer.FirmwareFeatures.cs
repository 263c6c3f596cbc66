// Stands in for the SmartSensor cloud API: the sensor features each sensor type's firmware supports (configuration in files/firmwarefeatures.json) and the feature values sensors report.
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Sensor;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        /// <summary>The features of every firmware of the sensor type (key "type") and those a version adds (key "type_version").</summary>
        private static IList<FirmwareSensorFeatureResponseDTO> FirmwareFeatures(int sensorTypeId, string version)
        {
            var features = DataFile<Dictionary<string, string[]>>("firmwarefeatures.json");
            return new[] { $"{sensorTypeId}", $"{sensorTypeId}_{version}" }.SelectMany(k => features.TryGetValue(k, out var keys) ? keys : new string[0])
                .Select((key, index) => new FirmwareSensorFeatureResponseDTO { featureTypeKey = key, featureTypeName = key, isEnabled = true, isVisible = true, featureKeySequenceNo = index + 1 }).ToList();
        }

        /// <summary>Keeps the values a sensor reported as the features of the asset it monitors (the latest value of each key).</summary>
        private static void KeepFeatures(CloudStore store, SensorFeatureRequestDTO request)
        {
            foreach (var asset in store.Assets.Where(a => a.sensor?.sensorIdentifier == request.sensorIdentifier))
            {
                var kept = (asset.sensor.features ?? new List<SensorFeatureValueResponseDTO>()).Where(f => request.features?.Any(r => r.featureKey == f.featureKey) != true);
                asset.sensor.features = kept.Concat((request.features ?? new List<SensorFeatureValueRequestDTO>()).Select(f => new SensorFeatureValueResponseDTO
                {
                    featureKey = f.featureKey, featureName = f.featureKey, featureValue = f.featureValue, timeStamp = f.timeStamp, isVisible = true
                })).ToList();
            }
        }
    }
}
