using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    public enum SyncResult
    {
        Success,
        Fail,
        Stop
    }

    public abstract class SyncTaskBase : ISyncTask
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IConnectivityManager _connectivity;

        protected SyncTaskBase(IApiInvoker apiInvoker, IConnectivityManager connectivity)
        {
            _apiInvoker = apiInvoker;
            _connectivity = connectivity;
        }

        public abstract ChangeLogTaskId Id { get; }

        protected ChangeLog ChangeLog { get; private set; }

        protected ISyncJobCallback Callback { get; private set; }

        public Task ExecuteAsync(ChangeLog changeLog, ISyncJobCallback syncJobCallback)
        {
            ChangeLog = changeLog;
            Callback = syncJobCallback;
            return ExecuteAsync();
        }

        protected abstract Task ExecuteAsync();

        /// <summary>
        /// Runs one api call of the job: success and failure end the change log, a lost network or a handled error (session) stops the sync.
        /// </summary>
        protected async Task<SyncResult> InvokeApiAsync<T>(string jobName, IApiCall<T> apiCall)
        {
            if (!_connectivity.IsNetworkAvailable())
            {
                Callback?.OnSyncJobStop(ChangeLog, jobName, new ApiError { ErrorCode = ApiErrorCode.NoInternet });
                return SyncResult.Stop;
            }

            var result = SyncResult.Fail;
            Callback?.OnSyncJobStart(ChangeLog, jobName);
            await _apiInvoker.InvokeAsync(apiCall
                .OnSuccess(response =>
                {
                    result = SyncResult.Success;
                    Callback?.OnSyncJobSuccess(ChangeLog, jobName);
                })
                .OnFailure(error =>
                {
                    if (error.ErrorCode == ApiErrorCode.NoInternet)
                    {
                        result = SyncResult.Stop;
                        Callback?.OnSyncJobStop(ChangeLog, jobName, error);
                    }
                    else
                    {
                        Callback?.OnSyncJobFail(ChangeLog, jobName, error);
                    }
                })
                .OnFailureHandled(error =>
                {
                    result = SyncResult.Stop;
                    Callback?.OnSyncJobStop(ChangeLog, jobName, error);
                }));
            return result;
        }
    }
}
