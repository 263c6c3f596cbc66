// Stands in for the SmartSensor cloud API: the sensor features each sensor type's firmware supports, kept as configuration in files/firmwarefeatures.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Firmware;
using Newtonsoft.Json;

namespace SmartSensorCloud
{
    public static partial class CloudServer
    {
        private static IList<FirmwareSensorFeatureResponseDTO> FirmwareFeatures(int sensorTypeId)
        {
            var features = JsonConvert.DeserializeObject<Dictionary<int, string[]>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "files", "firmwarefeatures.json")));
            return (features.TryGetValue(sensorTypeId, out var keys) ? keys : new string[0])
                .Select((key, index) => new FirmwareSensorFeatureResponseDTO { featureTypeKey = key, featureTypeName = key, isEnabled = true, isVisible = true, featureKeySequenceNo = index + 1 }).ToList();
        }
    }
}
