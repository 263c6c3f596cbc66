/*
 * Gives the asset group repository an AutoMapper profile that flattens the nested organization
 * into three columns on the stored record and rebuilds it on read.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetGroupRepository :SqlRepository<AssetGroupResponse, AssetGroupDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new AssetGroupMapProfile();
        }
    }

    class AssetGroupMapProfile : Profile
    {
        public AssetGroupMapProfile()
        {
            // Each direction is declared separately with reverse mapping off, because the
            // organization fields need different rules each way; the serialization and DateTime
            // conventions still apply.
            this.CreateMapExt<AssetGroupResponse, AssetGroupDb>(false).
                ForMember(p => p.OrganizationID, c=>c.MapFrom(p=>p.Organization.OrganizationID))
                .ForMember(p => p.OrganizationName, c => c.MapFrom(p => p.Organization.OrganizationName))
                .ForMember(p => p.IsPrivateOrgarnization, c => c.MapFrom(p=>p.Organization.IsPrivateOrgarnization));

            this.CreateMapExt<AssetGroupDb, AssetGroupResponse>(false).
                ForMember(p => p.Organization, c => c.MapFrom(p => new UserOrganizationResponse()
                {
                    OrganizationID = p.OrganizationID,
                    OrganizationName = p.OrganizationName,
                    IsPrivateOrgarnization = p.IsPrivateOrgarnization
                }));
        }
    }
}
