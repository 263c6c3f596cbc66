/*
 * Carries the options of a measurement request, its type and two flags, with no behavior of its
 * own.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldMeasurementRequest
    {
        public HandHeldMeasurementRequestType Type { get; set; }
        public bool EnableContinuousTemperatureMeasurement { get; set; }
        public bool IsNextStateRequested { get; set; }
    }
}
