/*
 * Helpers for asset responses: reading the installation ID property, producing a display status
 * string, assembling a new monitored asset from commissioning parameters, and extracting a serial
 * number from a QR code. BuildAssetStatus relies on GetLastSyncDateTime and on the localization
 * service, which is resolved once when the class is first used. The other methods are independent
 * and keep no state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class AssetUtils
    {
        #region Private members

        /// <summary>
        /// Resolved when the class is first used, so ILocalization must already be registered
        /// before any member of this class is touched.
        /// </summary>
        private static readonly ILocalization _localization = DependencyManager.Resolve<ILocalization>();

        /// <summary>
        /// Uses the asset's own LastSyncTimeStamp when it is set. When that is MinValue, it falls
        /// back to the newest measurement timestamp, and to MinValue when there are no
        /// measurements. MinValue is the "never synced" marker that BuildAssetStatus checks.
        /// </summary>
        private static DateTime GetLastSyncDateTime(AssetExtendedResponse asset)
        {
            if (asset.LastSyncTimeStamp != DateTime.MinValue)
            {
                return asset.LastSyncTimeStamp;
            }
            return asset.Measurements?.Any() == true ?
                (DateTime)asset.Measurements.Max(m => m.TimeStamp) :
                DateTime.MinValue;
        }

        #endregion Private members

        
        public static string GetServisInstallationId(AssetExtendedResponse asset)
        {
            // Returns null when the asset, its property list or a matching property is missing.
            // Only the first property whose type string matches exactly, case-sensitively, is
            // read.
            return asset?.AssetProperties?.FirstOrDefault(p => p.AssetPropertyType == "InstalationID")?.AssetPropertyValue;
        }

        /// <summary>
        /// Builds the asset status based on asset data and a new status if any. Used by the various pages to display the
        /// asset status.
        /// </summary>
        /// <returns>The asset status.</returns>
        /// <param name="asset">Asset used to build the status. Cannot be null.</param>
        /// <param name="newStatus">New status to which the old status should be updated to. Can be null.</param>
        public static string BuildAssetStatus(AssetExtendedResponse asset, string newStatus = null)
        {
            // If a new status exists, then use the new status
            if (newStatus != null)
            {
                return newStatus;
            }

            // If it's an unmonitored asset
            else if (asset.IsMonitored == false)
            {
                // Reached only when newStatus is null, so asset must be non-null from here on.
                return _localization.GetString("AssetStatusInformation_Unmonitored");
            }

            // Otherwise, try to build a new status based on the last sync timestamp
            var syncTimestamp = GetLastSyncDateTime(asset);

            // A monitored asset with a known sync time gets the localized time format filled with
            // the elapsed-time text. Otherwise the localized no-value text is used.
            var status = asset?.IsMonitored == true && syncTimestamp != DateTime.MinValue ?
                string.Format(_localization.GetString("MeasureData_TimeValue"), syncTimestamp.ElapsedTimeToReadableText()) :
                _localization.GetString("MeasureData_NoValue");

            return status;
        }

        /// <summary>
        /// Identity fields (ID, UniqueID, CreatedOn, type, type name, organization) come from
        /// unmonitoredAsset when it is given, so the result keeps that asset's identity. Without
        /// it, AssetID is 0, a new GUID is created and UtcNow is used. Group, name, serial, plant,
        /// sensor and responsible user always come from parameters and the session.
        /// parameters.Plant and parameters.SensorTypeKey must be non-null.
        /// </summary>
        public static AssetExtendedResponse BuildNewAsset(CommissioningParameters parameters,
            ISessionStore sessionStore, string assetTypeName,
            System.Collections.Generic.List<AssetPropertyResponse> assetProperties = null,
            AssetExtendedResponse unmonitoredAsset = null)
        {
            return new AssetExtendedResponse
            {
                AssetID = unmonitoredAsset?.AssetID ?? 0,
                UniqueID = unmonitoredAsset?.UniqueID ?? Guid.NewGuid().ToString(),
                CreatedOn = unmonitoredAsset?.CreatedOn?? DateTime.UtcNow,
                AssetType = unmonitoredAsset?.AssetType ?? parameters.SensorTypeKey.AssetType,
                AssetTypeName = unmonitoredAsset?.AssetTypeName ?? assetTypeName,
                AssetGroupID = parameters.AssetGroupID,
                OrganizationID = unmonitoredAsset?.OrganizationID ?? sessionStore.AuthSession?.OrganizationID ?? 0,
                AssetName = parameters.AssetName,
                SerialNumber = parameters.SerialNumber,
                Description = parameters.Description,
                AssetProperties = assetProperties,
                AssetResponsibleID = sessionStore.AuthSession?.UserId,
                AssetResponsibleName = sessionStore.EmailAddress,
                IsGroup = false,
                IsFavorite = false,
                IsMonitored = true,
                PlantID = parameters.Plant.PlantID,
                PlantUniqueID = parameters.Plant.UniqueID,
                PlantName = parameters.Plant.PlantName,
                LocationLatitude = parameters.Plant.LocationLatitude,
                LocationLongitude = parameters.Plant.LocationLongitude,
                DeviceID = parameters.SensorIdentifier,
                SensorType = parameters.SensorTypeKey.SensorType,
                AuthenticationID = parameters.AuthenticationID,
                ConfigurationProfiles = parameters.ConfigurationProfile == null ? null :
                    new System.Collections.Generic.List<ConfigurationProfile> { parameters.ConfigurationProfile },
                FirmwareVersion = parameters.FirmwareVersion,
                Sensor = new SensorDetailsResponse
                {
                    CommissioningDate = DateTime.UtcNow,
                    Features = new System.Collections.Generic.List<Common.DataModels.Requests.SensorFeatureValueRequest>(),
                    SensorIdentifier = parameters.SensorIdentifier,
                    FirmwareVersion = parameters.FirmwareVersion
                }
            };
        }

        public static string GetAssetSerialNoFromQr(string qrCode)
        {
            // Takes the text after "SN=" up to the next '&' or the end of the string; the
            // lookbehind keeps "SN=" out of the match. For example, "X=1&SN=AB12&Y=2" gives
            // "AB12". Input without "SN=" gives an empty string, and a null qrCode throws.
            return Regex.Match(qrCode, @"(?<=SN=)(.*?)(?=&)|(?<=SN=)(.*?)(?=$)").Groups[0].Value;
        }
    }
}
