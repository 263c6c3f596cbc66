using System;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary>
    /// Start and end are separate day-time pairs, so a window may wrap past the end of the week,
    /// e.g. Saturday 22:00 to Monday 02:00; no ordering is enforced here.
    /// </summary>
    public abstract class OrganizationMaintenanceBaseDTO : BaseDTO
    {
        /// <summary>
        ///  Maintenance Type - from MaintenanceType enum
        /// </summary>
        public MaintenanceType maintenanceType { get; set; }

        /// <summary>
        ///  Start Day of Week - eg.: Monday
        /// </summary>
        public DayOfWeek startDayOfWeek { get; set; }

        /// <summary>
        ///  Start Time of Maintenance - eg: 17:00
        /// </summary>
        public TimeSpan startTime { get; set; }

        /// <summary>
        ///  End Day of Week - eg.: Monday
        /// </summary>
        public DayOfWeek endDayOfWeek { get; set; }

        /// <summary>
        ///  End Time of Maintenance - eg: 18:00
        /// </summary>
        public TimeSpan endTime { get; set; }

    }
}
