/*
 * Two nullable fault flags for the wide-band accelerometer: communication error and device not
 * found.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class WideBandAccSelfTestHealthModel
    {
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
    }
}
