/*
 * Maps the count-carrying asset group DTO and the user organization DTO to their response models
 * by matching member names.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    internal class AssetGroupApiProfile : Profile
    {
        public AssetGroupApiProfile()
        {
            CreateMap<AssetGroupWithCountResponseDTO, AssetGroupResponse>();
            CreateMap<DRAVEVIO.DataTransferObjects.User.UserOrganizationResponseDTO, UserOrganizationResponse>();
        }
    }
}
