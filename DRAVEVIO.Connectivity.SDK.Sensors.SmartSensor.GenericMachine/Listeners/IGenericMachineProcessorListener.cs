using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners
{
    /// <summary>
    /// Base of the Generic Machine command listeners.
    /// </summary>
    public interface IGenericMachineProcessorListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
    }
}
