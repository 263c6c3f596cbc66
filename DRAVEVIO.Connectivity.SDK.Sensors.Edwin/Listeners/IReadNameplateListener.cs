/*
 * Nameplate read callbacks: the nameplate arrives as EdwinNameplate, errors as EdwinError, and
 * flow events carry object payloads.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadNameplateListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>, IFlowEventListener<object>
    {
        void OnNameplateRead(EdwinNameplate nameplate);
    }
}
