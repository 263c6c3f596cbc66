using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of ReadRawMagnetometer.
    /// </summary>
    public interface IReadRawMagnetometerListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered when reading raw magnetometer starts.
        /// </summary>
        void OnRawMagnetometerStart();

        /// <summary>
        /// This method is triggered here if the ReadRawMagnetometer procedure has been making some progress.
        /// </summary>
        /// <param name="current">the current number</param>
        /// <param name="total">the total number</param>
        void OnRawMagnetometerProgress(int current, int total);

        /// <summary>
        /// This method is triggered when reading raw magnetometer ends.
        /// </summary>
        /// <param name="result">the results</param>
        void OnRawMagnetometerEnd(byte[] result);
    }

}
