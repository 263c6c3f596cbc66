/*
 * Maps an asset DTO field by field into the flat asset response, replacing missing nullable values
 * with defaults.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    class AssetResponseConverter : ITypeConverter<AssetResponseDTO, AssetResponse>
    {
        public AssetResponse Convert(AssetResponseDTO source, AssetResponse destination, ResolutionContext context)
        {
            // assetType and organization are dereferenced, so both must be non-null. A null
            // sensorTypeID is cast from 0, and a null plantID or organization ID becomes 0. A null
            // lastSyncTimeStamp becomes DateTime.MinValue, so callers can't tell "never synced"
            // apart from a real value.
            return new AssetResponse()
            {
                AssetID = source.assetID,
                AssetName = source.assetName,
                SerialNumber = source.serialNumber,
                Description = source.description,
                AssetType = (DataModels.Enums.AssetTypeId)source.assetType.assetTypeID,
                SensorType = (DataModels.Enums.SensorType)source.sensorTypeID.GetValueOrDefault(),
                AssetTypeName = source.assetType.assetTypeName,
                PlantID = source.plantID.GetValueOrDefault(),
                IsFavorite = source.isFavourite,
                CreatedOn = source.createdOn,
                LastUpdatedOn = source.lastUpdatedOn,
                OrganizationID = source.organization.organizationID.GetValueOrDefault(),
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,
                LastSyncTimeStamp = source.lastSyncTimeStamp ?? System.DateTime.MinValue,
            };
        }
    }
}
