using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive response for WriteSpeedMagRMS
    /// </summary>
    public interface IWriteSpeedMagRMSListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Able to write the speed magnitude RMS.
        /// </summary>
        /// <param name="success">whether the write succeeded</param>
        void OnSpeedMagRMSWriteComplete(bool success);
    }
}
