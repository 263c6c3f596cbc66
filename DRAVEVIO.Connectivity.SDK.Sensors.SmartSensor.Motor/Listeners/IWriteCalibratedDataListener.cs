using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of WriteCalibratedData.
    /// </summary>
    public interface IWriteCalibratedDataListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered after writing SmartSensorCalibratedData successfully.
        /// </summary>
        /// <param name="calibratedData">the written SmartSensorCalibratedData</param>
        void OnCalibratedDataWriteSuccess(SmartSensorCalibratedData calibratedData);
    }
}
