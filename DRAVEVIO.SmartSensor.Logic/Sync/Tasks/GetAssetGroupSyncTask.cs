/*
 * Downloads the asset groups of the signed-in user's organization and stores them in the local
 * asset group repository through PutAfterCleanAsync.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetAssetGroupSyncTask : SyncTaskBase
    {
        private readonly AssetGroupRepository _assetGroupRepository;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        public GetAssetGroupSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, ISessionStore sessionStore, AssetGroupRepository assetGroupRepository)
            : base(apiInvoker, connectivity)
        {
            _assetGroupRepository = assetGroupRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetAssetGroups;

        protected override async Task ExecuteAsync()
        {
            // Null when there is no auth session or the session holds no organization id. In
            // either case the method returns before any job name is built or API call made, and it
            // raises no callback of its own.
            var orgId = _sessionStore.AuthSession?.OrganizationID;
            if (!orgId.HasValue)
            {
                return;
            }
            
            var jobName = _localization.GetString("Sync_GetAssetGroups");
            // The response reaches the repository only through the OnSuccess handler attached to
            // the request.
            await InvokeApiAsync(jobName, AssetGroupApi.GetAssetGroup(orgId.Value)
                .OnSuccess(async response => { await _assetGroupRepository.PutAfterCleanAsync(response); }));
        }
    }
}
