using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners {
    /// <summary>
    /// Failures arrive as HandHeldError; success has no payload.
    /// </summary>
    internal interface IDisableContinuousTemperatureListener : IHandHeldProcessorListener, IDeviceCommandListener<HandHeldError> {
        void OnDisableContinuousTemperatureSuccess();
    }
}
