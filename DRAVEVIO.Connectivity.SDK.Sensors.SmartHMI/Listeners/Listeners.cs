using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners
{
    /// <summary>
    /// Base listener of the SMART HMI processors.
    /// </summary>
    public interface ISmartHMIProcessorListener : IDeviceCommandListener<SmartHMIError>
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners.Common
{
    /// <summary>
    /// Listener of all SMART HMI commands.
    /// </summary>
    public interface ISmartHMIListener : ISmartHMIProcessorListener
    {
    }
}
