using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    /// <summary>
    /// Reads the sensor features an asset's sensor reported to the backend.
    /// </summary>
    public static class AssetExtensions
    {
        /// <summary>
        /// Returns the first feature with the key, or null when the asset, sensor or feature list
        /// is missing.
        /// </summary>
        public static SensorFeatureValueRequest GetFeature(this AssetSensorResponse asset, string featureKey)
        {
            return asset?.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey == featureKey);
        }

        public static AccelerometerRange? GetAccelerometerRange(this AssetSensorResponse asset)
        {
            var value = asset.GetFeature(SensorFeatureConstants.AccelerometerRangeConfiguration)?.FeatureValue;
            // Parses the value's text. Any integer is cast, even one the enum does not name. A
            // missing or non-integer value gives null.
            return value != null && int.TryParse(value.ToString(), out int range) ? (AccelerometerRange?)range : null;
        }

        public static OperatingMode GetOperatingMode(this AssetSensorResponse asset)
        {
            var value = asset.GetFeature(SensorFeatureConstants.OperatingMode)?.FeatureValue;
            // A missing or non-integer value gives 0, which is StandardMode.
            return value != null && int.TryParse(value.ToString(), out int mode) ? (OperatingMode)mode : default(OperatingMode);
        }

        public static PowerSavingConfig GetPowerSavingConfiguration(this AssetSensorResponse asset)
        {
            // A value of another type, or no value, gives a new default config.
            return asset.GetFeature(SensorFeatureConstants.PowerSavingConfiguration)?.FeatureValue as PowerSavingConfig ?? new PowerSavingConfig();
        }

        public static bool IsRawDataCollectionRequested(this AssetSensorResponse asset)
        {
            // Only Pending counts. A missing or non-numeric value reads as 0.
            return (RawDataCollectionRequestValue)ParseUtils.ParseInt(asset.GetFeature(SensorFeatureConstants.RawDataCollectionRequest)?.FeatureValue?.ToString()) == RawDataCollectionRequestValue.Pending;
        }

        /// <summary>
        /// Time of the asset's last measurement in seconds since 1970 (UTC), 0 when it has none.
        /// </summary>
        public static int GetLastMeasurementTimestamp(this AssetSensorResponse asset)
        {
            // Times at or before 1970 count as none, so default(DateTime) gives 0.
            if (asset == null || asset.LastMeasurementTimeStamp <= DateTime.UnixEpoch) return 0;
            // A timestamp of unspecified kind is read as UTC.
            return (int)DateUtils.GetUtcEpochSecondsFrom(asset.LastMeasurementTimeStamp);
        }
    }
}
