/*
 * Sends the server a delete request for an asset, using the DeleteAssetRequest carried as the
 * change log's parameter and naming the job after that asset.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class DeleteAssetSyncTask : SyncTaskBase
    {
        private readonly ILocalization _localization;

        public DeleteAssetSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization) :
            base(apiInvoker, connectivity)
        {
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.DeleteAsset;

        protected override async Task ExecuteAsync()
        {
            // When the parameter is missing or of another type, nothing is sent and no callback is
            // raised here.
            if (ChangeLog.Parameter is DeleteAssetRequest request)
            {
                var jobName = string.Format(_localization.GetString("Sync_DeleteAsset"), request.AssetName);
                await InvokeApiAsync(jobName, AssetApi.DeleteAsset(request));
            }
        }
    }
}
