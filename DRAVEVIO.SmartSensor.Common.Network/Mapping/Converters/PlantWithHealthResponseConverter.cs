/*
 * Maps a plant-with-health DTO to PlantWithHealthResponse with the same field copy as the plain
 * plant conversion, plus a health status. The DTO's health code is passed through DtoMapper to
 * become an AssetHealthStatus value.
 */
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;
using Feature = DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DtoValueType = DRAVEVIO.DataTransferObjects.Enumerations.ValueType;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    internal class PlantWithHealthResponseConverter : ITypeConverter<PlantWithHealthResponseDTO, PlantWithHealthResponse>
    {
        public PlantWithHealthResponse Convert(PlantWithHealthResponseDTO source, PlantWithHealthResponse destination, ResolutionContext context)
        {
            // The organization ID falls back to 0 when organization is null and is explicitly cast
            // to int, e.g. an absent organization gives OrganizationID 0.
            return new PlantWithHealthResponse
            {
                UniqueID = source.uniqueID,
                OrganizationID = (int) (source.organization?.organizationID).GetValueOrDefault(),
                PlantID = source.plantID,
                PlantName = source.plantName,
                IndustryTypeID = source.industryTypeID,
                IndustryTypeName = source.industryTypeName,
                Country = source.country,
                CountryCode = source.countryCode,
                City = source.city,
                Address = source.address,
                PinNumber = source.pinNumber,
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,
                HealthStatus = DtoMapper.Map<AssetHealthStatus>(source.healthStatus.healthCode),
                SiteIdentifier = source.siteIdentifier
            };
        }
    }
}
