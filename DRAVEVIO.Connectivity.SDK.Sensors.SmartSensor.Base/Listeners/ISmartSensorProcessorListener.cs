using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners
{
    /// <summary>
    /// Base listener of the Smart Sensor processors, with errors delivered as CommandError.
    /// </summary>
    public interface ISmartSensorProcessorListener : IDeviceCommandListener<CommandError>
    {
    }
}
