/*
 * Builds the request used to add an asset from an asset response, acting as an AutoMapper type
 * converter. Most fields copy across by name, while the asset and sensor type IDs are read from
 * the response's sensor type key.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    class AddAssetRequestConverter : ITypeConverter<AssetExtendedResponse, AddAssetRequest>
    {
        public AddAssetRequest Convert(AssetExtendedResponse source, AddAssetRequest destination, ResolutionContext context)
        {
            // The destination argument is ignored and a new request is always built. SensorTypeKey
            // is dereferenced without a check, so it must be non-null. A null
            // ConfigurationProfiles or AssetProperties gives a null list. Profiles that are null
            // or have no ID are dropped: entries with IDs 5, null and 7 give [5, 7].
            return new AddAssetRequest()
            {
                UniqueID = source.UniqueID,
                PlantID = source.PlantID,
                AssetTypeID = source.SensorTypeKey.AssetType,
                ConfigurationProfileIDs = source.ConfigurationProfiles?.Where(p => p?.ConfigurationProfileId != null)?.Select(p => p.ConfigurationProfileId.Value).ToList(),
                SensorIdentifier = source.DeviceID,
                CreatedOn = source.CreatedOn,
                OrganizationID = source.OrganizationID,
                AssetName = source.AssetName,
                SerialNumber = source.SerialNumber,
                Description = source.Description,
                FirmWareVersion = source.FirmwareVersion,
                LocationLatitude = source.LocationLatitude,
                LocationLongitude = source.LocationLongitude,
                IsFavourite = source.IsFavorite,
                AssetProperties = source.AssetProperties?.Select(n => new AssetPropertyValueRequest() { AssetPropertyType = n.AssetPropertyType, AssetPropertyValue = n.AssetPropertyValue }).ToList(),
                SensorTypeID = source.SensorTypeKey.SensorType,
                AssetGroupID = source.AssetGroupID
            };
        }
    }
}
