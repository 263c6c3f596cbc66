/*
 * Pushes one locally created asset to the server as a commissioning request. ExecuteAsync loads
 * the asset named by the change log's entity id and, when a local plant is found, copies that
 * plant's id and coordinates onto it. It then sends the commission call. A successful response is
 * stored in the asset repository, and a failed call removes the local asset entirely. The base
 * class supplies the change log, the callback and the API invocation.
 */
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public AddAssetSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, 
            AssetRepository assetRepository, PlantRepository plantRepository)
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _plantRepository = plantRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddAsset;

        protected override async Task ExecuteAsync()
        {
            var addAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            // If the asset was deleted locally before sync, there is nothing to send, so the entry
            // is reported done without calling the API.
            if (addAsset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var parameter = ChangeLog.Parameter as AddAssetChangeLogParameter;
            var plantUniqueID = parameter.PlantUniqueId;
            // Without a plant id, or when the plant is not in the local store, the asset keeps its
            // own plant and location values.
            if (!string.IsNullOrEmpty(plantUniqueID))
            {
                var plant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(plantUniqueID));
                if (plant != null)
                {
                    // These values are set only on the in-memory record passed to the API; this
                    // method does not save them locally itself.
                    addAsset.PlantID = plant.PlantID;
                    addAsset.LocationLatitude = plant.LocationLatitude;
                    addAsset.LocationLongitude = plant.LocationLongitude;
                }
            }

            var jobName = string.Format(_localization.GetString("Sync_AddAsset"), addAsset.AssetName);
            // On success, the asset response returned by the server is put into the asset
            // repository.
            var result = await InvokeApiAsync<AssetExtendedResponse>(jobName, AssetApi.CommissionAsset(addAsset, plantUniqueID, parameter.IsUnmonitoredCommissioning,
                parameter.ResetSensor, parameter.ResetTimestamp).OnSuccess(async response =>
                {
                    await _assetRepository.PutAsync(response);
                }));

            // remove whole asset if commission fail
            if (result == SyncResult.Fail)
            {
                await _assetRepository.DeleteAsync(addAsset);
            }
        }
    }
}
