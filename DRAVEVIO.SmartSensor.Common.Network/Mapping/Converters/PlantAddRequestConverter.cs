/*
 * Builds a PlantAddRequest from a PlantResponse by copying identity, organization, name, industry
 * type, address, coordinates, site identifier and pin number one to one. PlantID and
 * IndustryTypeName on the response are not carried over, and no value is transformed on the way.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    internal class PlantAddRequestConverter : ITypeConverter<PlantResponse, PlantAddRequest>
    {
        public PlantAddRequest Convert(PlantResponse source, PlantAddRequest destination, ResolutionContext context)
        {
            return new PlantAddRequest
            {
                UniqueID = source.UniqueID,
                OrganizationID = source.OrganizationID,
                PlantName = source.PlantName,
                IndustryTypeID = source.IndustryTypeID,
                Country = source.Country,
                CountryCode = source.CountryCode,
                City = source.City,
                Address = source.Address,
                LocationLatitude = source.LocationLatitude,
                LocationLongitude = source.LocationLongitude,
                SiteIdentifier = source.SiteIdentifier,
                PinNumber = source.PinNumber
            };
        }
    }
}
