/*
 * Callback contract for the WriteWirelessHartSettings command, which takes the settings as input;
 * its success callback carries settings, alongside inherited processor and flow events.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    public interface IWriteWHSettingsListener : ICoMoProcessorListener, IFlowEventListener<bool>
    {
        void OndWHSettingsWriteSuccess(CoMoOGWirelessHartSettings whSettings);
    }
}
