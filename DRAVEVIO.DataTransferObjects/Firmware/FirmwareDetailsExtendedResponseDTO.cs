/*
 * Firmware details extended with the firmware version code and the sensor type object that the
 * firmware belongs to.
 */
using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDetailsExtendedResponseDTO : FirmwareDetailsResponseDTO
    {
        /// <value> Firmware version (CODE)</value>
        public string firmwareVersion { get; set; }
        /// <value> Sensor type</value>
        public SensorTypeDTO sensorType { get; set; }
    }
}
