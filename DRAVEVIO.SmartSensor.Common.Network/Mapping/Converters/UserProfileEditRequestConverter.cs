/*
 * Builds a profile edit request from a profile response, carrying over only the measurement unit
 * settings. Each unit becomes a UserMeasurementUnitRequest with the same group ID, standard and
 * symbol, collected into a new list; other edit request fields keep their defaults.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    class UserProfileEditRequestConverter : ITypeConverter<UserProfileResponse, UserProfileEditRequest>
    {
        public UserProfileEditRequest Convert(UserProfileResponse source, UserProfileEditRequest destination, ResolutionContext context)
        {
            return new UserProfileEditRequest
            {
                UserMeasurementUnits = source.UserMeasurementUnits.Select(p => new UserMeasurementUnitRequest
                {
                    MeasurementUnitGroupID = p.MeasurementUnitGroupID,
                    MeasurementUnitStandard = p.MeasurementUnitStandard,
                    MeasurementUnitSymbol = p.MeasurementUnitSymbol
                }).ToList()
            };
        }
    }
}
