/*
 * Callbacks for reading measurements, with one method per kind of value read: sensor state, object
 * temperature, measurement and battery level.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface IReadMeasurementsListener : IHandHeldProcessorListener, IDeviceCommandListener<HandHeldError>
    {
        void OnStateRead(HandHeldSensorState state);
        void OnTemperatureRead(ObjectTemperature temperature);
        void OnMeasurementRead(HandHeldMeasurement measurement);
        /// <summary>
        /// The battery level arrives as a single byte, so the value passed here lies between 0 and
        /// 255.
        /// </summary>
        void OnBatteryPercentageRead(byte batteryPercentage);
    }
}
