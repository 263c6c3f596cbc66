/*
 * Mutable contract pairing a ChangeLog and description with the JobStatus state of a sync popup
 * row.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface ISyncPopupItemModel
    {
        ChangeLog ChangeLog { get; set; }
        string Description { get; set; }
        JobStatus State { get; set; }
    }
}
