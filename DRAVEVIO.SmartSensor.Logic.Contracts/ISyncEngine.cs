using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// default(JobStatus) is Load, so an unset status reads as Load rather than Fail.
    /// </summary>
    public enum JobStatus
    {
        Load,
        Post,
        Success,
        Fail
    }

    public interface ISyncEngineCallback
    {
        void OnSyncProcessStart();

        void OnSyncProcessFinish();

        void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status);
    }

    public interface ISyncEngine
    {
        Task StartAsync();

        void CreateCrashLog();

        void SetSyncEngineCallback(ISyncEngineCallback callback);
    }
}
