/*
 * Names a configuration profile by ID and name, with a visibility flag and a minimum firmware
 * version kept as a string.
 */
using DRAVEVIO.DataTransferObjects.Sensor;

namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class ConfigurationProfileDTO : BaseDTO
    {
        public int configurationProfileID { get; set; }
        public string configurationProfileName { get; set; }
        public bool isVisible { get; set; }
        public string minimumFirmwareVersion { get; set; }
    }
}
