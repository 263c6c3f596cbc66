/*
 * ReadSettings callbacks: the device settings arrive as EdwinSettings, and errors arrive as
 * EdwinError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadSettingsListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnSettingsRead(EdwinSettings settings);
    }
}
