using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Non-nullable dates read as DateTime.MinValue when unset; nothing here checks that StartDate
    /// precedes EndDate.
    /// </summary>
    public class MaintenanceScheduleResponse
    {
        public string UniqueId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public IList<string> SensorIdentifiers { get; set; }
        public MaintenanceActivityType MaintenanceType { get; set; }
        /// <summary>
        /// Nests more MaintenanceScheduleResponse items, so a schedule can hold per-sensor
        /// schedules with their own dates and type.
        /// </summary>
        public IList<MaintenanceScheduleResponse> SensorsMaintenanceSchedule { get; set; }
    }
}
