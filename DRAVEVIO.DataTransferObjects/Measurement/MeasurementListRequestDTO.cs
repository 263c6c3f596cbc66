using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Measurement List Request Model
    /// </summary>
    public class MeasurementListRequestDTO
    {
        /// <value> List of Asset ID of the measurement </value>
        [Required]
        public IList<int> assetIDList { get; set; }

        /// <value> List of Measurement Type IDs </value>
        [Required]
        public IList<int> measurementTypes { get; set; }
    }
}
