/*
 * Two nullable fault flags for the digital microphone; null is neither true nor false.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class DigitalMicSelfTestHealthModel
    {
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
    }
}
