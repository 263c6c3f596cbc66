using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    /// <summary>
    /// Base of the Pump Sensor command listeners.
    /// </summary>
    public interface IPumpSensorProcessorListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
    }
}
