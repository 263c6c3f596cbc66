/*
 * Adds the feature type's name, its data type and its key sequence number to the requested flags.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareSensorFeatureResponseDTO : FirmwareSensorFeatureRequestDTO
    {
        public string featureTypeName { get; set; }

        public string featureDataType { get; set; }

        public int featureKeySequenceNo { get; set; }
    }
}
