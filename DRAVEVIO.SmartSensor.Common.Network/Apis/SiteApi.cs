/*
 * Exposes the nearby-site lookup as an IApiCall. GetNearbySiteList wraps a delegate that calls the
 * Refit ISiteApi client through the inherited Api member. It then maps the DTO list to
 * PlantResponse models with the inherited Map helper, which uses the profile supplied by
 * ProvideMapProfile.
 */
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using AutoMapper;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class SiteApi : BaseApi<ISiteApi>
    {
        public static IApiCall<List<PlantResponse>> GetNearbySiteList(string latitude, string longitude)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetNearbySiteListAsync(latitude, longitude);
                return Map<List<PlantResponse>>(responseDto);
            });
        }

        protected override Profile ProvideMapProfile()
        {
            return new SiteApiProfile();
        }
    }

    internal class SiteApiProfile : Profile
    {
        public SiteApiProfile()
        {
            // ConvertUsing hands each plant to PlantResponseConverter as a whole, so AutoMapper
            // does no member-by-member matching; the list mapping reuses this per-item map.
            CreateMap<PlantResponseDTO, PlantResponse>().ConvertUsing(new PlantResponseConverter());
        }
    }
}
