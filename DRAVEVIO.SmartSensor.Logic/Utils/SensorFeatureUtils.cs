/*
 * Answers feature questions about sensors and assets. HasFeatureAsync checks firmware details for
 * a sensor type and version. Commissioning is judged from a feature value stored on the asset. The
 * self-test check combines three things: firmware support, a per-sensor-type interval property
 * from the package-drop repository, and the timestamp of the asset's last self-test feature.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class SensorFeatureUtils
    {
        /// <summary>
        /// Returns false when no firmware details are found for that sensor type and version.
        /// </summary>
        public static async Task<bool> HasFeatureAsync(this SensorType sensorType, string firmwareVersion, string featureKey)
        {
            FirmwareDetailsResponse firmwareDetails = await FirmwareRepositoryUtils
                .GetFirmwareDetailsAsync(sensorType, firmwareVersion);
            return firmwareDetails?.IsFeatureSupported(featureKey) ?? false;
        }

        #region CommissioningSettings

        /// <summary>
        /// Returns true unless the feature's value prints exactly as "1". A null asset, a missing
        /// feature or a null value all count as required.
        /// </summary>
        public static bool IsCommissioningSettingsRequired(AssetExtendedResponse asset)
        {
            string commissioningSettingsKey = "SetCommissioningSettings";
            SensorFeatureValueRequest commissioningSettingsFeature = asset?.GetFeature(commissioningSettingsKey);
            bool isCommissioningSettingsRequired = commissioningSettingsFeature?.FeatureValue?.ToString() != "1";

            return isCommissioningSettingsRequired;
        }

        #endregion

        #region Self test

        /// <summary>
        /// Returns true only when the firmware supports the self test, the sensor type defines
        /// SelfTestIntervalDay, and either no self-test feature is stored or its timestamp is at
        /// least that many days old. Example: with an interval of 30, a self test 31 days ago gives
        /// true and one 10 days ago gives false.
        /// </summary>
        public static async Task<bool> IsSelfTestRequiredAsync(this AssetExtendedResponse asset)
        {
            string selfTestFeatureKey = "SensorSelfTest";
            bool isSupported = await HasFeatureAsync(asset.SensorType, asset.FirmwareVersion, selfTestFeatureKey);
            if (isSupported)
            {
                var packageDropRepo = DependencyManager.Resolve<PackageDropRepository>();
                var sensorTypeInfo = await packageDropRepo.GetSensorTypeAsync(asset.SensorType);

                var selfTestIntervalDayProperty = sensorTypeInfo.TypeProperties?
                    .FirstOrDefault(p => p.PropertyKey == "SelfTestIntervalDay");
                if (selfTestIntervalDayProperty?.PropertyValue != null)
                {
                    var selfTest = asset.GetFeature(selfTestFeatureKey);
                    var timeIntervalForSelfTest = TimeSpan.FromDays(ParseUtils.ParseDouble(selfTestIntervalDayProperty.PropertyValue.ToString()));
                    return selfTest is null || DateTime.Now - selfTest.TimeStamp >= timeIntervalForSelfTest;
                }
            }
            return false;

        }


        #endregion
    }
}
