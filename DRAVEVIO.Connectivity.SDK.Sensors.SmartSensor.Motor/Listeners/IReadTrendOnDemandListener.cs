using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of ReadTrendOnDemand.
    /// </summary>
    public interface IReadTrendOnDemandListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered when ReadTrendOnDemand successfully.
        /// </summary>
        /// <param name="trend">the SmartSensorTrend to read</param>
        void OnTrendOnDemandRead(SmartSensorTrend trend);
    }
}
