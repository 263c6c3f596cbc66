/*
 * Raw data read callbacks: progress is reported as current and total counts, then the full data
 * arrives as bytes at the end.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadRawDataListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnRawDataEnd(byte[] data);
        void OnRawDataProgress(int current, int total);        
    }
}
