/*
 * Exposes the asset groups of one organization as a named API call that fetches transfer objects
 * from the service and maps them to app models through AssetGroupApiProfile.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AssetGroupApi : BaseApi<IAssetGroupApi>
    {
        #region Api calls

        /// <summary>
        /// The service request and the mapping happen inside the lambda passed to CreateApiCall,
        /// not in this method itself; organizationId is captured for that lambda.
        /// </summary>
        public static IApiCall<List<AssetGroupResponse>> GetAssetGroup(int organizationId)
        {
            return CreateApiCall(
                async () =>
                {
                    var responseDto = await Api.GetAssetGroupAsync(organizationId);

                    return Map<List<AssetGroupResponse>>(responseDto);
                },
                "GetAssetGroup");
        }

        #endregion Api calls

        #region Map profile

        protected override Profile ProvideMapProfile()
        {
            return new AssetGroupApiProfile();
        }

        #endregion Map profile
    }
}
