/*
 * Firmware write callbacks: progress is reported as current and total counts, followed by a
 * completion call with no arguments.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IWriteFirmwareListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnFirmwareProgress(int current, int total);
        void OnFirmwareUpdateComplete();
    }
}
