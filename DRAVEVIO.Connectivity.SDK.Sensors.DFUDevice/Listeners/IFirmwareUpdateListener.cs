/*
 * Listener for firmware writes: progress as current of total, a completion callback, and errors
 * typed as DFUError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners
{
    public interface IWriteFirmwareListener : IDFUDeviceProcessorListener, IDeviceCommandListener<DFUError>
    {
        void OnFirmwareProgress(int current, int total);

        void OnFirmwareUpdateComplete();
    }
}
