/*
 * Receives notifications about a sync job that runs on a ChangeLog: start, success, failure with
 * an ApiError, stop with an ApiError, and done. ISyncTask.ExecuteAsync takes one as its callback.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    public interface ISyncJobCallback
    {
        void OnSyncJobStart(ChangeLog changeLog, string message);

        void OnSyncJobSuccess(ChangeLog changeLog, string message);

        void OnSyncJobFail(ChangeLog changeLog, string message, ApiError error);

        void OnSyncJobDone(ChangeLog changeLog);

        void OnSyncJobStop(ChangeLog changeLog, string message, ApiError error);
    }
}
