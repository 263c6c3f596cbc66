/*
 * Nullable MCU checks for communication, device presence, code CRC and RAM verification; the last
 * two are named as failures, so true reads as failed.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class McuSelfTestHealthModel
    {
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
        public bool? verifyCodeCRCFailed { get; set; } // required
        public bool? verifyRAMFailed { get; set; } // required
    }
}
