/*
 * Nullable checks for the WhChip: device configuration not present, device not found and no
 * network detected.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class WhChipSelfTestHealthModel
    {
        public bool? deviceConfigNotPresent { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
        public bool? noNetworkDetected { get; set; } // required
    }
}
