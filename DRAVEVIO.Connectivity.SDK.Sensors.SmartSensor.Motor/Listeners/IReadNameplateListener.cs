using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of ReadNameplate.
    /// </summary>
    public interface IReadNameplateListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered when SmartSensorNameplate has been successfully read.
        /// </summary>
        /// <param name="nameplate">the SmartSensorNameplate to read</param>
        void OnNameplateRead(SmartSensorNameplate nameplate);

        /// <summary>
        /// This method is triggered when SmartSensorNameplate has been successfully read, but it has not been set.
        /// </summary>
        /// <param name="nameplate">the SmartSensorNameplate</param>
        void OnNoNameplateSet(SmartSensorNameplate nameplate);
    }
}
