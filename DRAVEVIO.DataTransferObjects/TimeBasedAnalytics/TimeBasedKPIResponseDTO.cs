using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// Values are response entries, which add an optional health status to the key, timestamp and
    /// raw value.
    /// </summary>
    public class TimeBasedKPIResponseDTO : BaseDTO
    {
        /// <summary>
        /// The AssetID of the asset
        /// </summary>
        public int assetID { get; set; }

        /// <summary>
        /// The asset name text
        /// </summary>
        public string assetName { get; set; }

        /// <summary>
        /// The list of computed data values
        /// </summary>
        public IList<TimeBasedKPIValueResponseDTO> values { get; set; }
    }
}
