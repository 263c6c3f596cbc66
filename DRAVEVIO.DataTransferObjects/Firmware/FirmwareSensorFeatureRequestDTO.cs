/*
 * Firmware sensor feature setting identified by a feature type key, with enabled and visible
 * flags.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareSensorFeatureRequestDTO : BaseDTO
    {
        public string featureTypeKey { get; set; }

        public bool isEnabled { get; set; }

        public bool isVisible { get; set; }
    }
}
