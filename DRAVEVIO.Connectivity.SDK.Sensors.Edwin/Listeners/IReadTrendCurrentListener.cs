/*
 * ReadTrendCurrent callbacks: a single EdwinTrend is delivered on success, and errors are reported
 * as EdwinError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadTrendCurrentListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnReadTrendCurrent(EdwinTrend measurement);
    }
}
