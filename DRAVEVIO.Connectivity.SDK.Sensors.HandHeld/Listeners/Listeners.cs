using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    /// <summary>
    /// These add no members. They only let processors be typed by the kind of listener they notify.
    /// </summary>
    public interface IHandHeldProcessorListener : IDeviceCommandListener<HandHeldError>
    {
    }

    public interface IReadRTCListener : IHandHeldProcessorListener, IDeviceCommandListener<HandHeldError>
    {
    }

    public interface IReadRawDataListener : IHandHeldProcessorListener, IDeviceCommandListener<HandHeldError>
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common
{
    public interface IHandHeldListener : IHandHeldProcessorListener
    {
    }
}
