/*
 * Describes one feature type: key, display name, data type as a string and a sequence number.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorFeatureResponseDTO : BaseDTO
    {
        public string featureTypeKey { get; set; }
        public string featureTypeName { get; set; }
        public string featureDataType { get; set; }
        public int featureKeySequenceNo { get; set; }
    }
}
