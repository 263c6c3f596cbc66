/*
 * Downloads the list of asset types, which needs no organization id, and hands the response to the
 * asset type repository's PutAfterCleanAsync inside the request's success handler.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetAssetTypeSyncTask : SyncTaskBase
    {
        private readonly AssetTypeRepository _assetTypeRepository;
        private readonly ILocalization _localization;

        public GetAssetTypeSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetTypeRepository assetTypeRepository)
            : base(apiInvoker, connectivity)
        {
            _assetTypeRepository = assetTypeRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetAssetTypes;

        protected override async Task ExecuteAsync()
        {
            // The job name is a fixed localized string, since no entity is named in it.
            var jobName = _localization.GetString("Sync_GetAssetTypes");
            await InvokeApiAsync(jobName, AssetTypeApi.GetAssetTypes().OnSuccess(async response =>
            {
                await _assetTypeRepository.PutAfterCleanAsync(response);
            }));
        }
    }
}
