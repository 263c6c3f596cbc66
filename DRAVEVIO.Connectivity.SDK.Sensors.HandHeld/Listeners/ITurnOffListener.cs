/*
 * Callbacks for turning the device off, signalled once it has turned off, plus the shared
 * processor and HandHeldError-typed command callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface ITurnOffListener : IHandHeldProcessorListener , IDeviceCommandListener<HandHeldError>
    {
        void OnDeviceTurnedOff();
    }
}
