/*
 * Sends an asset's favorite flag to the server. The asset is looked up locally by UniqueID, and
 * its IsFavorite value is sent with AssetApi.ChangeFavoriteState through InvokeApiAsync.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdateFavoriteAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateFavoriteAssetSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository) 
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        protected override async Task ExecuteAsync()
        {
            var favoriteAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            // If the asset is missing, the entry is reported done through Callback and the API is
            // not called.
            if (favoriteAsset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = string.Format(_localization.GetString("Sync_UpdateFavorite"), favoriteAsset.AssetName);

            // The flag is read from the local asset when the sync runs, not from the change log.
            // If the flag was toggled several times before a sync, only its latest value is sent.
            await InvokeApiAsync(jobName, AssetApi.ChangeFavoriteState(favoriteAsset, favoriteAsset.IsFavorite));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateFavorite;
    }
}
