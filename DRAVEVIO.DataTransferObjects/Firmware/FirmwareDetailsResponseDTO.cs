using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Detail view of one firmware: its ID and path, plus its measurement types, sensor features
    /// and property values.
    /// </summary>
    public class FirmwareDetailsResponseDTO : BaseDTO
    {
        public int firmwareID { get; set; }
        public string firmwarePath { get; set; }
        public IList<FirmwareMeasurementTypeResponseDTO> measurementTypes { get; set; }
        /// <value> List of sensor feature with features </value>
        public IList<FirmwareSensorFeatureResponseDTO> sensorFeatures { get; set; }

        /// <value> List of possible firmware properties</value>
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
    }
}
