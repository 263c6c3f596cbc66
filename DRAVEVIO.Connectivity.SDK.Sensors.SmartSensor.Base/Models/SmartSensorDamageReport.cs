using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// A type of damage report.
    /// </summary>
    public class SmartSensorDamageReport
    {
        /// <summary>
        /// A list of the damage records. Last records have the higest index.
        /// </summary>
        public List<SmartSensorDamageRecord> DamageReport { get; }

        /// <summary>
        /// A constructor of <see cref="SmartSensorDamageReport"/>.
        /// </summary>
        public SmartSensorDamageReport()
        {
            // The list reference is fixed, but its contents are not. An empty list means no
            // records.
            DamageReport = new List<SmartSensorDamageRecord>();
        }
    }
}
