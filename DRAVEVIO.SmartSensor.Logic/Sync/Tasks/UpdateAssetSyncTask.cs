/*
 * Sends an asset edit made on the device to the server. ExecuteAsync loads the asset by UniqueID
 * and reads the EditAssetRequest from the change log. If the request names a plant, it fills in
 * the plant details from the local plant repository. It then calls AssetApi.EditAsset through
 * InvokeApiAsync.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdateAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public UpdateAssetSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository, PlantRepository plantRepository) 
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _plantRepository = plantRepository;
            _localization = localization;
        }

        protected override async Task ExecuteAsync()
        {
            var editAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            var editRequest = ChangeLog.Parameter as EditAssetRequest;
            // Both the asset and an EditAssetRequest parameter are required. If either is null,
            // the entry is reported done through Callback and nothing is sent.
            if (editAsset == null || editRequest == null) {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // The matched plant's PlantID and coordinates are written onto the request object held
            // in ChangeLog.Parameter. If no plant matches, the request keeps whatever PlantID and
            // location it already had.
            if (!string.IsNullOrEmpty(editRequest.PlantUniqueID))
            {
                var plant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(editRequest.PlantUniqueID));
                if (plant!=null)
                {
                    editRequest.PlantID = plant.PlantID;
                    editRequest.LocationLatitude = plant.LocationLatitude;
                    editRequest.LocationLongitude = plant.LocationLongitude;
                }
            }

            var jobName = string.Format(_localization.GetString("Sync_EditAsset"), editAsset.AssetName);

            // The job name shows the asset name as stored locally, not any new name the request
            // may carry.
            await InvokeApiAsync(jobName,AssetApi.EditAsset(editAsset, editRequest));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateAsset;
    }
}
