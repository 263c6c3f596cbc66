/*
 * One reset event: the user's ID and name, and a nullable timestamp that may be absent.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorResetHistoryResponseDTO : BaseDTO
    {
        public int userID { get; set; }
        public string userName { get; set; }
        public DateTime? resetTimestamp { get; set; }
    }
}
