/*
 * Converts an asset-with-sensor DTO into the app's AssetSensorResponse. Nested objects (sensor
 * details, firmware update, health code, properties, measurements and configuration profiles) are
 * handed to the mapper carried by the resolution context, and plain fields are copied directly.
 * Missing optional values get defaults: plant, organization and responsible IDs become 0,
 * timestamps become DateTime.MinValue, and a missing unique ID becomes a new GUID string. The
 * sensor is mapped first so that its properties can feed the authentication ID lookup. Battery
 * level comes from a "BatteryPercentage" feature, which is parsed with the culture-tolerant float
 * helpers and sorted into a level enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class AssetSensorResponseConverter : ITypeConverter<AssetSensorResponseDTO, AssetSensorResponse>
    {
        public AssetSensorResponse Convert(AssetSensorResponseDTO source, AssetSensorResponse destination, ResolutionContext context)
        {
            // Mapped once up front and reused twice: as the Sensor field and as the property
            // source for AuthenticationID.
            SensorDetailsResponse mappedSensorResponse = context.Mapper.Map<SensorDetailsResponse>(source.sensor);

            // A null type ID gives Unknown; otherwise the int is cast straight to the enum, and C#
            // does not check that the number is a defined member.
            SensorType sensorType = source.sensorTypeID == null ? SensorType.Unknown : (SensorType)source.sensorTypeID.Value;

            // assetType, healthStatus and organization are read without null checks, so the DTO
            // must carry all three. When uniqueID is null, each call generates a different GUID,
            // so two conversions of the same DTO get different IDs.
            AssetSensorResponse assetSensorResponse = new AssetSensorResponse()
            {
                AssetID = source.assetID,
                AssetName = source.assetName,
                SerialNumber = source.serialNumber,
                Description = source.description,
                PlantID = source.plantID.GetValueOrDefault(),
                UniqueID = source.uniqueID ?? Guid.NewGuid().ToString(),
                PlantName = source.plantName,

                AssetGroupID = source.assetGroupID,
                AssetType = (AssetTypeId)source.assetType.assetTypeID,

                SensorType = sensorType,
                AssetTypeName = source.assetType.assetTypeName,

                IsFavorite = source.isFavourite,
                FirmwareUpdate = context.Mapper.Map<FirmwareUpdateResponse>(source.firmwareUpdate),
                BatteryLevel = GetBatteryLevelFrom(source),
                HealthStatus = context.Mapper.Map<AssetHealthStatus>(source.healthStatus.healthCode),
                LastSyncTimeStamp = source.lastSyncTimeStamp ?? DateTime.MinValue,
                LastMeasurementTimeStamp = source.measurements?.Max(p => p.timeStamp) ?? DateTime.MinValue,

                AssetProperties = context.Mapper.Map<List<AssetPropertyResponse>>(source.assetProperties),
                Measurements = context.Mapper.Map<List<AssetMeasurementResponse>>(source.measurements),

                Sensor = mappedSensorResponse,

                DeviceID = source.sensor?.sensorIdentifier,
                FirmwareVersion = source.sensor?.firmwareVersion,
                
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,

                CreatedOn = source.createdOn,
                LastUpdatedOn = source.lastUpdatedOn,

                OrganizationID = source.organization.organizationID.GetValueOrDefault(),

                AuthenticationID = SensorPropertyUtils.GetAuthenticationId(sensorType, mappedSensorResponse?.Properties),

                ConfigurationProfiles = context.Mapper.Map<List<ConfigurationProfile>>(source.configurationProfiles),
                
                AssetResponsibleID = source.assetResponsibleID.GetValueOrDefault(),
                AssetResponsibleName = source.assetResponsibleName,
                IsMonitored = source.isMonitored,
            };
            return assetSensorResponse;
        }

        /// <summary>
        /// Normalises the decimal separator, then parses with the invariant culture; TryParse
        /// leaves result at 0 on null or unparsable text. For example, ",5" under a comma-decimal
        /// culture becomes "0.5", which gives 0.5f.
        /// </summary>
        private static float ParseFloat(string floatStr)
        {
            floatStr = CorrectDoubleString(floatStr);
            float.TryParse(floatStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out float result);
            return result;
        }

        /// <summary>
        /// Rewrites the current culture's decimal separator to the invariant "." and pads a bare
        /// leading or trailing separator with a zero. For example, "12," under a comma culture
        /// becomes "12.0". Null or empty input is returned unchanged.
        /// </summary>
        private static string CorrectDoubleString(string doubleStr)
        {
            if (!string.IsNullOrEmpty(doubleStr))
            {
                string currentSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                string newSeparator = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
                if (currentSeparator != newSeparator)
                {
                    doubleStr = doubleStr.Replace(currentSeparator, newSeparator);
                }

                // A leading separator gets a zero in front, so ".5" becomes "0.5".
                if (doubleStr.StartsWith(newSeparator)) doubleStr = "0" + doubleStr;
                if (doubleStr.EndsWith(newSeparator)) doubleStr = doubleStr + "0";
            }
            return doubleStr;
        }

        /// <summary>
        /// Buckets the battery percentage: values above 50 give Good15, 15 to 50 inclusive give
        /// Low15, and anything below 15 (including negatives) gives Depleted. For example, 50 gives
        /// Low15 and 14.9 gives Depleted. Exactly 0, an unparsable value, no features or no battery
        /// feature all give Unknown. Every feature's featureKey is compared, so none may be null.
        /// </summary>
        private BatteryLevel GetBatteryLevelFrom(AssetSensorResponseDTO source)
        {
            float batteryLevelValue = 0;
            if (source.sensor?.features != null && source.sensor.features.Any())
            {
                SensorFeatureValueResponseDTO batteryFeature = source.sensor.features.FirstOrDefault(p => p.featureKey.Equals("BatteryPercentage"));
                // A battery feature marked invisible reports Unknown, whatever its value.
                if (batteryFeature != null && !batteryFeature.isVisible)
                {
                    return BatteryLevel.Unknown;
                }
                // With no battery feature the argument is null, ParseFloat returns 0, and the
                // result falls through to Unknown.
                batteryLevelValue = ParseFloat(batteryFeature?.featureValue?.ToString());
            }
            if (batteryLevelValue == 0)
            {
                return BatteryLevel.Unknown;
            }
            else if (batteryLevelValue > 50)
            {
                return BatteryLevel.Good15;
            }
            else if (batteryLevelValue <= 50 && batteryLevelValue >= 15)
            {
                return BatteryLevel.Low15;
            }
            return BatteryLevel.Depleted;
        }
    }
}
