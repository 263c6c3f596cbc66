/*
 * Uploads all stored raw-data requests for the asset named by the change log's entity id as one
 * merged request, then deletes them locally if the upload succeeds. The asset is looked up first,
 * its pending requests are collected and their values flattened into a single TimeBasedKPIRequest,
 * which is posted through the base class's InvokeApiAsync under a localized job name. If there is
 * no asset or no pending request, the job is reported done through the callback without calling
 * the API.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddRawDataSyncTask : SyncTaskBase
    {
        private readonly ILocalization _localization;
        private readonly RawDataRequestRepository _rawDataRequestRepository;
        private readonly AssetRepository _assetRepository;

        public AddRawDataSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, RawDataRequestRepository rawDataRequestRepository, AssetRepository assetRepository) : base(apiInvoker, connectivity)
        {
            _localization = localization;
            _rawDataRequestRepository = rawDataRequestRepository;
            _assetRepository = assetRepository;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddRawData;

        protected override async Task ExecuteAsync()
        {
            var asset = await _assetRepository.FindAsync(p => p.UniqueID == ChangeLog.EntityId);
            if (asset != null)
            {
                var rawDataRequests = await _rawDataRequestRepository.FindAllAsync(p => p.AssetUniqueID == asset.UniqueID);
                if (rawDataRequests?.Any() == true)
                {
                    var mergedRequest = new TimeBasedKPIRequest
                    {
                        AssetID = asset.AssetID,
                        AssetUniqueID = asset.UniqueID,
                        Values = rawDataRequests.SelectMany(p => p.Values).ToList()
                    };
                    // The ids are captured before the upload so that only the requests merged here
                    // are deleted; requests stored for this asset while the call is running stay
                    // for a later sync.
                    var uploadedIds = rawDataRequests.Select(p => p.Id).ToList();
                    var jobName = string.Format(_localization.GetString("Sync_AddRawData"), asset.AssetName);
                    var result = await InvokeApiAsync(jobName, TimeBasedAnalyticsApi.PostRawData(mergedRequest));
                    // On any other result the requests stay stored, so the next run merges and
                    // sends them again.
                    if (result == SyncResult.Success)
                    {
                        await _rawDataRequestRepository.DeleteAllAsync(p => uploadedIds.Contains(p.Id));
                    }
                }
                else
                {
                    // Nothing is pending for this asset, so the job finishes without a network
                    // call.
                    Callback?.OnSyncJobDone(ChangeLog);
                }
            }
            else
            {
                Callback?.OnSyncJobDone(ChangeLog);
            }
        }
    }
}
