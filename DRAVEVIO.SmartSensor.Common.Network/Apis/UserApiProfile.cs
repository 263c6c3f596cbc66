using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Request maps run from model to DTO and response maps from DTO to model, so each direction
    /// needs its own CreateMap.
    /// </summary>
    internal class UserApiProfile : Profile
    {
        public UserApiProfile()
        {
            CreateMap<UserOrganizationRequest, UserOrganizationRequestDTO>();
            CreateMap<UserOrganizationReferenceRequest, UserOrganizationReferenceRequestDTO>();
            CreateMap<UserOrganizationResponseDTO, UserOrganizationResponse>();
            CreateMap<UserResponseDTO, UserResponse>();
        }
    }
}
