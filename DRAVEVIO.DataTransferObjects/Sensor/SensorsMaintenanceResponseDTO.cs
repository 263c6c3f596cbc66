/*
 * Groups a list of maintenance windows under one MaintenanceType value.
 */
using DRAVEVIO.DataTransferObjects.Organization;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorsMaintenanceResponseDTO : BaseDTO
    {
        public MaintenanceType maintenanceType { get; set; }
        public IList<SensorMaintenanceScheduleResponseDTO> sensorsMaintenanceSchedule { get; set; }
    }
}
