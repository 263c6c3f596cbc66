using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class MaintenanceScheduleRequest
    {
        /// <summary>
        /// Only the types are fixed; the order of StartTime and EndTime isn't enforced here.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public IList<SensorListRequest> SensorLists { get; set; }
    }
}
