using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of ReadCumulative.
    /// </summary>
    public interface IReadCumulativeListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered after reading SmartSensorCumulative successfully.
        /// </summary>
        /// <param name="cumulative">The SmartSensorCumulative for reading.</param>
        void OnCumulativeRead(SmartSensorCumulative cumulative);
    }
}
