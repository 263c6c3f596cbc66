/*
 * Builds an AssetWithHealthResponse from its DTO by copying fields directly, with no nested
 * collections or sensor data. A null plant or organization ID becomes 0, and a null sync time
 * becomes DateTime.MinValue. The health code is translated through the static DtoMapper rather
 * than the context's mapper.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class AssetWithHealthResponseConverter : ITypeConverter<AssetWithHealthResponseDTO, AssetWithHealthResponse>
    {
        public AssetWithHealthResponse Convert(AssetWithHealthResponseDTO source, AssetWithHealthResponse destination,
            ResolutionContext context)
        {
            // assetType, organization and healthStatus are dereferenced directly, so the DTO must
            // supply them.
            var assetWithHealthResponse = new AssetWithHealthResponse
            {
                AssetID = source.assetID,
                AssetName = source.assetName,
                SerialNumber = source.serialNumber,
                Description = source.description,
                AssetType = (AssetTypeId) source.assetType.assetTypeID,
                SensorType = (SensorType) source.sensorTypeID.GetValueOrDefault(),
                AssetTypeName = source.assetType.assetTypeName,
                PlantID = source.plantID.GetValueOrDefault(),
                IsFavorite = source.isFavourite,
                CreatedOn = source.createdOn,
                LastUpdatedOn = source.lastUpdatedOn,
                LastSyncTimeStamp = source.lastSyncTimeStamp ?? DateTime.MinValue,
                OrganizationID = source.organization.organizationID.GetValueOrDefault(),
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,
                HealthStatus = DtoMapper.Map<AssetHealthStatus>(source.healthStatus.healthCode)
            };
            return assetWithHealthResponse;
        }
    }
}
