/*
 * Measurement upload tied to an asset ID; every other field comes from the shared base.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementAddRequestDTO : MeasurementBaseAddRequestDTO
    {
        /// <value> Related Asset ID </value>
        [Required]
        public int assetID { get; set; }
    }
}
