using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class TimeBasedKPIRequest
    {
        /// <summary>
        /// Required on an int never fails, since a missing AssetID binds as 0.
        /// </summary>
        [Required]
        public int AssetID { get; set; }

        [Required]
        public IList<TimeBasedKPIValueRequest> Values { get; set; }
        public string AssetUniqueID { get; set; }

    }
}
