/*
 * Callback contract for the ReadWirelessHartSettings command; its success callback carries the
 * settings that were read, alongside inherited processor and settings-typed flow events.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    public interface IReadWHSettingsListener : ICoMoProcessorListener, IFlowEventListener<CoMoOGWirelessHartSettings>
    {
        void OndWHSettingsReadSuccess(CoMoOGWirelessHartSettings whSettings);
    }
}
