using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of ReadCalibratedData.
    /// </summary>
    public interface IReadCalibratedDataListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered after reading SmartSensorCalibratedData successfully.
        /// </summary>
        /// <param name="data">The SmartSensorCalibratedData for reading.</param>
        void OnCalibratedDataRead(SmartSensorCalibratedData data);

        /// <summary>
        /// This method is triggered after reading SmartSensorCalibratedData successfully, but if it has not been set.
        /// </summary>
        void OnCalibratedDataNotSet();
    }
}
