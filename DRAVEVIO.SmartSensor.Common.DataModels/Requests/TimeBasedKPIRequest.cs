/*
 * Request body carrying an asset's numeric ID, an optional unique ID string and its time-based KPI
 * values.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class TimeBasedKPIRequest
    {
        public int Id { get; set; }

        [Required]
        public int AssetID { get; set; }

        /// <summary>
        /// Validation rejects a null Values list, but an empty list still passes.
        /// </summary>
        [Required]
        public IList<TimeBasedKPIValueRequest> Values { get; set; }
        public string AssetUniqueID { get; set; }

    }
}
