/*
 * Holds a plant id, two flags for the kind of change, and an optional reset time.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class AddAssetChangeLogParameter
    {
        public string PlantUniqueId { get; set; }
        public bool IsUnmonitoredCommissioning { get; set; }
        public bool ResetSensor { get; set; }
        public DateTime? ResetTimestamp { get; set; }
    }
}
