/*
 * On-demand trend callbacks: the trend arrives as EdwinTrend, plus flow events whose payload
 * defaults to null when omitted.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadTrendOnDemandListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnTrendOnDemandRead(EdwinTrend trend);
        void OnEvent(FlowEventType edwinEvents, object payload = null);
    }
}
