using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// An empty values list still satisfies Required, which only rejects null. Each entry carries
    /// its own key, timestamp and raw value.
    /// </summary>
    public class TimeBasedKPIRequestDTO : BaseDTO
    {

        /// <summary>
        /// Asset identifier which links to the value
        /// </summary>
        [Required]
        public int assetID { get; set; }

        /// <summary>
        /// list of key pair values to store in TBA values
        /// </summary>
        [Required]
        public IList<TimeBasedKPIValueRequestDTO> values { get; set; }
    }
}
