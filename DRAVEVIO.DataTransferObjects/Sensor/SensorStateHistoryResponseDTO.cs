/*
 * One state change record: sensor identifier and type ID, when it happened, the final SensorState
 * and the user name.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorStateHistoryResponseDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public int sensorTypeID { get; set; }
        public DateTime timestamp { get; set; }
        public SensorState finalState { get; set; }
        public string userName { get; set; }
    }
}
