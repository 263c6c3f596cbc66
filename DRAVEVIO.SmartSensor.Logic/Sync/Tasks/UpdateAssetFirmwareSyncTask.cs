/*
 * Pushes a firmware version change for one asset to the server. The asset is found locally by
 * matching UniqueID with ChangeLog.EntityId. The version string comes from ChangeLog.Parameter,
 * and both go to AssetApi.UpdateAssetFirmwareVersion through InvokeApiAsync.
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
    public class UpdateAssetFirmwareSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateAssetFirmwareSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository) 
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        protected override async Task ExecuteAsync()
        {
            var updateFwForAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            // If the asset is not found, the job ends through Callback without calling the API.
            if (updateFwForAsset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }
            // The as cast gives null when the parameter is not a string, and that null is passed
            // to the API call as it is.
            var firmware = ChangeLog.Parameter as string;
            // The localized text is a format string, and the asset name fills its placeholder.
            var jobName = string.Format(_localization.GetString("Sync_EditFirmware"), updateFwForAsset.AssetName);

            await InvokeApiAsync(jobName, AssetApi.UpdateAssetFirmwareVersion(updateFwForAsset, firmware));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateAssetFirmware;
    }
}
