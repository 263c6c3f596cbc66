/*
 * Callback contract for the ReadMOSchedule command, which takes a byte input; its success callback
 * carries the schedule that was read.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    public interface IReadMOScheduleListener : ICoMoProcessorListener, IFlowEventListener<bool>
    {
        void OndMOScheduleReadSuccess(CoMoOGMOSchedule schedule);
    }
}
