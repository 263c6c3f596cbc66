/*
 * Wraps two service requests, the asset type list and the package-drop catalog, as named API
 * calls, each mapping its transfer-object result to app models through AssetTypeApiProfile.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AssetTypeApi : BaseApi<IAssetTypeApi>
    {
        #region Api calls

        public static IApiCall<List<AssetType>> GetAssetTypes()
        {
            return CreateApiCall(
                async () =>
                {
                    var responseDto = await Api.GetAssetTypesAsync();

                    return Map<List<AssetType>>(responseDto);
                },
                "GetAssetTypes");
        }

        /// <summary>
        /// Same pattern as GetAssetTypes but for a single PackageDrop result, which depends on the
        /// package-drop maps in AssetTypeApiProfile; the string is the call's name.
        /// </summary>
        public static IApiCall<PackageDrop> GetPackageDrop()
        {
            return CreateApiCall(
                async () =>
                {
                    var responseDto = await Api.GetPackageDropAsync();

                    return Map<PackageDrop>(responseDto);
                },
                "GetPackageDrop");
        }

        #endregion Api calls

        #region Map profile

        protected override Profile ProvideMapProfile()
        {
            return new AssetTypeApiProfile();
        }

        #endregion Map profile
    }
}
