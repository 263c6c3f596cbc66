/*
 * One firmware change record: the sensor and its type name, the firmware version and when it
 * changed, a user email, and a device ID and type name. Unlike most classes here, it does not
 * derive from BaseDTO.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorFirmwareHistoryResponseDTO
    {
        public string sensorIdentifier { get; set; }
        public string sensorTypeName { get; set; }
        public string firmwareVersion { get; set; }
        public DateTime firmwareVersionChangedOn { get; set; }
        public string userEmail { get; set; }
        public string deviceUniqueID { get; set; }
        public string deviceTypeName { get; set; }
    }
}
