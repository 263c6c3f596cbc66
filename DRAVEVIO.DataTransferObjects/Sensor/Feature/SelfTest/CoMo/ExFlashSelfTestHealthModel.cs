/*
 * Nullable flash checks for communication error, device not found and pattern read-back; null
 * means no value was set.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class ExFlashSelfTestHealthModel
    {
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
        public bool? patternReadBack { get; set; } // required
    }
}
