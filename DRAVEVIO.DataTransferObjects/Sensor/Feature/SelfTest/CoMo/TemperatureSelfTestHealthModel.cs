/*
 * Two nullable fault flags for the temperature component: communication error and device not
 * found.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class TemperatureSelfTestHealthModel
    {
        // Temperature test section
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
    }
}
