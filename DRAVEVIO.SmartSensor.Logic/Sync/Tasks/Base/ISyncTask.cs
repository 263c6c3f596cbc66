using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Sync;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    /// <summary>
    /// One kind of synchronization task, identified by Id. ExecuteAsync reports progress through
    /// the callback passed in.
    /// </summary>
    public interface ISyncTask
    {
        ChangeLogTaskId Id { get; }

        /// <summary>
        /// Execute a specific synchronization job described by a @changeLog operation.
        /// </summary>
        Task ExecuteAsync(ChangeLog changeLog, ISyncJobCallback syncJobCallback);
    }
}
