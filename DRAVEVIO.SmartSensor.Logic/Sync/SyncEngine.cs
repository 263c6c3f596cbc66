using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public class SyncEngine : ISyncEngine, ISyncJobCallback, IChangeLogListener
    {
        private readonly IEnumerable<ISyncTask> _syncTasks;
        private readonly ISessionStore _sessionStore;
        private readonly IConnectivityManager _connectivityManager;
        private readonly ILocalization _localization;
        private readonly ChangeLogRepository _changeLogRepository;
        private readonly ChangeLogStore _changeLogStore;
        private ISyncEngineCallback _callback;
        private bool _isSyncing;
        private bool _isLoadedFromDb;

        public SyncEngine(IEnumerable<ISyncTask> syncTasks, IApiInvoker apiInvoker, ISessionStore sessionStore, 
            IConnectivityManager connectivityManager, ILocalization localization, ChangeLogRepository changeLogRepository)
        {
            _syncTasks = syncTasks;
            _sessionStore = sessionStore;
            _connectivityManager = connectivityManager;
            _localization = localization;
            _changeLogRepository = changeLogRepository;
            _changeLogStore = new ChangeLogStore();
            apiInvoker.SetChangeLogListener(this);            
        }

        public async Task StartAsync()
        {
            // no sync without auth
            if (_sessionStore.AuthSession == null) return;
            // no overlap
            if (_isSyncing) return;

            if (_connectivityManager.IsNetworkAvailable())
            {
                _isSyncing = true;
                _callback?.OnSyncProcessStart();
                await LoadChangeLogsFromDbAsync();
                await ProcessAllChangeLogsAsync();
            }
        }

        public void CreateCrashLog()
        {
            AddChangeLog(new ChangeLog()
            {
                Type = EntityType.AppLog,
                Method = ChangeMethod.Create,
                Parameter = new Common.DataModels.Requests.AppLogRequestBase()
                {
                    LogType = LogType.UnhandledException,
                    LogLevel = LogLevelType.Critical,
                    AttachLogFile = true
                }
            });
        }

        public void SetSyncEngineCallback(ISyncEngineCallback callback)
        {
            _callback = callback;
        }

        private async Task ProcessAllChangeLogsAsync()
        {
            var changeLogs = _changeLogStore.GetChangeLogs();
            var pushChangeLogs = changeLogs.Where(p => p.Method != ChangeMethod.Load);
            foreach (var changeLog in pushChangeLogs)
            {
                await ProcessChangeLogAsync(changeLog);
                // on authentication failed case
                if (_sessionStore.AuthSession == null) _isSyncing = false;
                if (!_isSyncing) break;
            }

            if (_isSyncing)
            {
                var pullChangeLogs = changeLogs.Where(p => p.Method == ChangeMethod.Load);
                await Task.WhenAll(pullChangeLogs.Select(p => ProcessChangeLogAsync(p)));
            }

            _callback?.OnSyncProcessFinish();
            _isSyncing = false;
        }

        private async Task ProcessChangeLogAsync(ChangeLog changeLog)
        {
            var syncTask = _syncTasks.FirstOrDefault(p => p.Id == changeLog.GetTaskId());
            if (syncTask != null)
            {
                await syncTask.ExecuteAsync(changeLog, this);
            }
            else
            {
                RemoveChangeLog(changeLog);
            }
        }

        void IChangeLogListener.OnChangeLog(ChangeLog changeLog)
        {
            if (changeLog.EntityId == null || !_changeLogStore.Contains(changeLog))
            {
                AddChangeLog(changeLog);
            }
        }

        void ISyncJobCallback.OnSyncJobStart(ChangeLog changeLog, string message)
        {
            var jobStatus = changeLog.Method == ChangeMethod.Load ? JobStatus.Load : JobStatus.Post;
            _callback?.OnSyncJobEvent(changeLog, message, jobStatus);
        }

        void ISyncJobCallback.OnSyncJobSuccess(ChangeLog changeLog, string message)
        {
            RemoveChangeLog(changeLog);
            _callback?.OnSyncJobEvent(changeLog, message, JobStatus.Success);
        }

        void ISyncJobCallback.OnSyncJobFail(ChangeLog changeLog, string message, ApiError error)
        {
            RemoveChangeLog(changeLog);

            if (error.ErrorCode == ApiErrorCode.ResourceNotFound && changeLog.Method != ChangeMethod.Load)
            {
                _callback?.OnSyncJobEvent(changeLog, $"{message} {error.ErrorCode} - {_localization.GetString(error.Message) ?? error.Message}", JobStatus.Post);
            }
            // hand held batch data already created cases
            else if (error.ErrorCode == ApiErrorCode.BatchDataAlreadyCreated && changeLog.Type == EntityType.MeasurementPackage)
            {
                _callback?.OnSyncJobEvent(changeLog, message, JobStatus.Success);
            }
            else
            {
                _callback?.OnSyncJobEvent(changeLog, $"{message} {error.ErrorCode} - {_localization.GetString(error.Message) ?? error.Message}", JobStatus.Fail);
            }
        }

        void ISyncJobCallback.OnSyncJobStop(ChangeLog changeLog, string message, ApiError error)
        {
            _callback?.OnSyncJobEvent(changeLog, $"{message} {error.ErrorCode} - {_localization.GetString(error.Message) ?? error.Message}", JobStatus.Fail);
            _isSyncing = false;
        }

        void ISyncJobCallback.OnSyncJobDone(ChangeLog changeLog)
        {
            RemoveChangeLog(changeLog);
        }

        private async Task LoadChangeLogsFromDbAsync()
        {
            if (!_isLoadedFromDb)
            {
                _isLoadedFromDb = true;
                var changeLogs = await _changeLogRepository.GetAllAsync();
                _changeLogStore.AddRange(changeLogs);
            }
        }

        private async void AddChangeLog(ChangeLog changeLog)
        {
            _changeLogStore.Add(changeLog);
            await _changeLogRepository.PutAsync(changeLog);
        }

        private async void RemoveChangeLog(ChangeLog changeLog)
        {
            _changeLogStore.Remove(changeLog);
            if (changeLog?.Id != null)
            {
                await _changeLogRepository.DeleteAsync(changeLog);
            }
        }
    }
}
