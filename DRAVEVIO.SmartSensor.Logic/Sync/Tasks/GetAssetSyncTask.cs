/*
 * Downloads the organization's assets, keeps only those whose sensor type is a declared SensorType
 * value, replaces the local asset store with them, and then fetches the firmware files they point
 * to. The firmware step is reported to the sync callback as its own job, under a change log built
 * on the spot. The task itself acts as the firmware use case's callback to report that job's
 * outcome. DownloadFwFilesAsync must fill the two job fields before the use case can call back,
 * since the callback methods read them.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetAssetSyncTask : SyncTaskBase, DownloadFirmwareUseCase.ICallback
    {
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly AssetRepository _assetRepository;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        public GetAssetSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, ISessionStore sessionStore, DownloadFirmwareUseCase downloadFirmwareUseCase, AssetRepository assetRepository)
            : base(apiInvoker, connectivity)
        {
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _assetRepository = assetRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetAssets;

        protected override async Task ExecuteAsync()
        {
            var orgId = _sessionStore.AuthSession?.OrganizationID;
            // Without an organization id the task ends with no request and no callback.
            if (!orgId.HasValue)
                return;

            var jobName = _localization.GetString("Sync_GetAssets");
            await InvokeApiAsync(jobName, AssetApi.GetAssets(orgId).OnSuccess(async (assets) =>
            {
                // Enum.GetValues yields only the declared members, so an asset whose SensorType
                // holds, say, a number with no named member is dropped.
                var supportedSensorTypes = ((SensorType[])System.Enum.GetValues(typeof(SensorType))).Cast<SensorType>();
                assets = assets.Where(a => supportedSensorTypes.Contains(a.SensorType)).ToList();
                await _assetRepository.PutAfterCleanAsync(assets);
                // Runs inside the success handler after the store is rewritten, so firmware is
                // fetched only for the filtered assets.
                await DownloadFwFilesAsync(assets);
            }));
        }
        
        private async Task DownloadFwFilesAsync(System.Collections.Generic.IEnumerable<AssetExtendedResponse> assets)
        {
            _getFwJobName = _localization.GetString("Sync_GetFirmware");
            _getFwChangeLog = new ChangeLog { Type = EntityType.FirmwareUpdate, Method = ChangeMethod.Updated };

            Callback.OnSyncJobStart(_getFwChangeLog, _getFwJobName);
            // Passes one FirmwareUpdate per asset and asks the use case to remove unneeded files,
            // with this task as callback.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                FirmwaresInformation = assets.Select(p => p.FirmwareUpdate).ToList(),
                RemoveUnneededFiles = true
            }, this);
        }

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareSuccess()
        {
            Callback.OnSyncJobSuccess(_getFwChangeLog, _getFwJobName);
        }

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareFail(ApiError error)
        {
            Callback.OnSyncJobFail(_getFwChangeLog, _getFwJobName, error);
        }

        private string _getFwJobName;
        private ChangeLog _getFwChangeLog;
    }
}
