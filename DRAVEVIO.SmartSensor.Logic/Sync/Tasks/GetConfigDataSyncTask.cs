/*
 * Refreshes configuration data at most once per day and, after a successful refresh, downloads the
 * broadcast notification file, reporting each as a separate sync job. ExecuteAsync starts the
 * config use case with this task as its callback, then waits on a completion source that only the
 * callbacks resolve. Those are a config failure, or the broadcast download succeeding, failing or
 * being cancelled. On config success the broadcast download is chained from the callback itself,
 * so its start and end events arrive while ExecuteAsync is still awaiting.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetConfigDataSyncTask : SyncTaskBase, GetConfigDataUseCase.ICallback,
        DownloadBroadcastNotificationUseCase.ICallback
    {
        private readonly GetConfigDataUseCase _getConfigDataUseCase;

        private readonly DownloadBroadcastNotificationUseCase _downloadBroadcastUseCase;
        /// <summary>
        /// Resolved by TrySetResult from several callbacks, so a second completion is ignored
        /// rather than throwing.
        /// </summary>
        private readonly TaskCompletionSource<bool> _isCompleted;
        private readonly ILocalStorage _localStorage;
        private readonly ILocalization _localization;
        /// <summary>
        /// Minimum age of the stored configuration date before another refresh is made.
        /// </summary>
        private readonly TimeSpan _syncTime = TimeSpan.FromDays(1);

        public GetConfigDataSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity,
            ILocalStorage localStorage, ILocalization localization,
            GetConfigDataUseCase getConfigDataUse,
            DownloadBroadcastNotificationUseCase downloadBroadcastUseCase) :
            base(apiInvoker, connectivity)
        {
            _getConfigDataUseCase = getConfigDataUse;
            _downloadBroadcastUseCase = downloadBroadcastUseCase;
            _localStorage = localStorage;
            _localization = localization;
            _isCompleted = new TaskCompletionSource<bool>();
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetConfigData;

        protected override async Task ExecuteAsync()
        {
            if (IsSyncNeeded())
            {
                _getConfigJobName = _localization.GetString("Sync_GetConfigData");
                Callback?.OnSyncJobStart(ChangeLog, _getConfigJobName);
                await _getConfigDataUseCase.ExecuteAsync(null, this);
                // Keeps the task from finishing until a completing callback fires;
                // OnDownloadFileStart and OnGetConfigSuccess do not resolve it.
                await _isCompleted.Task;
            }
            else
            {
                // A fresh configuration is reported as done without a start event or use case
                // call.
                Callback.OnSyncJobDone(ChangeLog);
            }
        }

        async void GetConfigDataUseCase.ICallback.OnGetConfigSuccess()
        {
            Callback?.OnSyncJobSuccess(ChangeLog, _getConfigJobName);
            await DownloadBroadcastNotificationFileAsync();
        }

        void GetConfigDataUseCase.ICallback.OnGetConfigFail(ApiError error)
        {
            // A config failure is reported through OnSyncJobStop and ends the task without trying
            // the broadcast download.
            Callback?.OnSyncJobStop(ChangeLog, _getConfigJobName, error);
            _isCompleted.TrySetResult(true);
        }

        private bool IsSyncNeeded()
        {
            var date = _localStorage.GetData<DateTime?>("ConfigurationDate");
            if (date == null)
            {
                return true;
            }

            // Example: a date stored 25 hours ago gives 25h >= 24h, so a refresh runs; a date
            // stored 23 hours ago does not.
            return DateTime.UtcNow - date >= _syncTime;
        }

        private string _getConfigJobName;

        private async Task DownloadBroadcastNotificationFileAsync()
        {
            _getBroadcastJobName = _localization.GetString("Sync_GetBroadcastNotification");
            // Built fresh so the broadcast download is reported as its own job with the Broadcast
            // entity type, apart from the config change log.
            _getBroadcastChangeLog = new DRAVEVIO.SmartSensor.Common.DataModels.Models.ChangeLog { Type = DRAVEVIO.SmartSensor.Common.DataModels.EntityType.Broadcast, Method = DRAVEVIO.SmartSensor.Common.DataModels.Enums.ChangeMethod.Updated };

            await _downloadBroadcastUseCase.ExecuteAsync(null, this);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileStart()
        {
            Callback?.OnSyncJobStart(_getBroadcastChangeLog, _getBroadcastJobName);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileCancel()
        {
            _isCompleted.TrySetResult(true);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileSuccess()
        {
            Callback?.OnSyncJobSuccess(_getBroadcastChangeLog, _getBroadcastJobName);
            _isCompleted.TrySetResult(true);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileFail(ApiError error)
        {
            Callback?.OnSyncJobFail(_getBroadcastChangeLog, _getBroadcastJobName, error);
            _isCompleted.TrySetResult(true);
        }
        
        private string _getBroadcastJobName;
        private DRAVEVIO.SmartSensor.Common.DataModels.Models.ChangeLog _getBroadcastChangeLog;
    }
}
