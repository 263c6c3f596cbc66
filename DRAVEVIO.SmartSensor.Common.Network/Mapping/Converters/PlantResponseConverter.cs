/*
 * Maps a plant DTO to the PlantResponse model field by field. The only derived value is
 * OrganizationID: when the nested organization object is null, the null-conditional access yields
 * null and GetValueOrDefault turns it into 0, so a plant without an organization gets ID 0 rather
 * than failing.
 */
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;
using System;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    internal class PlantResponseConverter : ITypeConverter<PlantResponseDTO, PlantResponse>
    {
        public PlantResponse Convert(PlantResponseDTO source, PlantResponse destination, ResolutionContext context)
        {
            return new PlantResponse
            {
                UniqueID = source.uniqueID,
                OrganizationID = (source.organization?.organizationID).GetValueOrDefault(),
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
                SiteIdentifier = source.siteIdentifier
            };
        }
    }
}
