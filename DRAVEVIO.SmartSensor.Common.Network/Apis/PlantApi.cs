/*
 * Wraps plant service calls as IApiCall objects and maps plant DTOs to app models through
 * PlantApiProfile. The list calls map results directly, while AddPlant runs through
 * CreateSyncableApiCall with a ChangeLog for an added plant and the model itself. Most plant maps
 * hand the whole conversion to custom converters rather than to AutoMapper's member matching.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class PlantApi : BaseApi<IPlantApi>
    {
        public static IApiCall<List<PlantResponse>> GetPlantList(int? organizationId)
        {
            return CreateApiCall(async () =>
            {
                // A null organizationId is passed to the service unchanged.
                var responseDto = await Api.GetPlantListAsync(organizationId);
                return Map<List<PlantResponse>>(responseDto);
            });
        }

        public static IApiCall<List<PlantWithHealthResponse>> GetPlantListWithHealth(int? organizationId)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetPlantListWithHealthAsync(organizationId);
                return Map<List<PlantWithHealthResponse>>(responseDto);
            });
        }

        public static IApiCall<PlantResponse> AddPlant(PlantResponse model)
        {
            // Unlike the measurement posts, this overload receives the model itself after the
            // ChangeLog, which is keyed by the model's UniqueID.
            return CreateSyncableApiCall( async () =>
                {
                // The model goes through two maps: PlantAddRequestConverter turns it into a
                // PlantAddRequest, which is then mapped member by member to the DTO sent to the
                // service.
                var plantDto = Map<PlantAddRequestDTO>(Map< PlantAddRequest >(model));
                var responseDto = await Api.AddPlantAsync(plantDto);
                return Map<PlantResponse>(responseDto);
            }, new ChangeLog { Method = ChangeMethod.Added, Type = EntityType.Plant, EntityId = model.UniqueID }, model);
        }


        protected override Profile ProvideMapProfile()
        {
            return new PlantApiProfile();
        }
    }

    internal class PlantApiProfile : Profile
    {
        public PlantApiProfile()
        {
            CreateMap<PlantResponseDTO, PlantResponse>()
                .ConvertUsing(new PlantResponseConverter());

            CreateMap<PlantWithHealthResponseDTO, PlantWithHealthResponse>()
                .ConvertUsing(new PlantWithHealthResponseConverter());

            CreateMap<PlantAddRequest, PlantAddRequestDTO>();
            CreateMap<PlantResponse, PlantAddRequest>().ConvertUsing(new PlantAddRequestConverter());
        }
    }
}
