/*
 * Callbacks for writing a nameplate, with a success signal plus the bool-typed flow events and
 * HandHeldError command callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface IWriteNameplateListener : IHandHeldProcessorListener, IDeviceCommandListener<HandHeldError>, IFlowEventListener<bool>
    {
        void OnNameplateWriteSuccess();
        /// <summary>
        /// This overload takes a FlowEventType and is declared here in addition to whatever
        /// IFlowEventListener&lt;bool&gt; requires.
        /// </summary>
        void OnEvent(FlowEventType eventType);
    }
}
