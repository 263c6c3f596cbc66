/*
 * One maintenance window: a unique ID, start and end dates, and the identifiers of the sensors it
 * covers.
 */
using DRAVEVIO.DataTransferObjects.Organization;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorMaintenanceScheduleResponseDTO:BaseDTO
    {
        public string uniqueID { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public IList<string> sensorIdentifiers { get; set; }
    }
}
