/*
 * Trend read callbacks: each trend arrives with a running count while reading, then the whole list
 * is delivered once reading ends.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadTrendListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnTrendProgress(EdwinTrend trend, int count);
        void OnTrendEnd(List<EdwinTrend> trends);
    }
}
