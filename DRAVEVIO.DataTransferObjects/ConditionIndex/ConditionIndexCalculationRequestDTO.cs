/*
 * Request naming an asset and its asset type for a condition index calculation; the last
 * measurement timestamp may be null.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    /// <summary>
    /// Condition Index Calculation Request
    /// </summary>
    public class ConditionIndexCalculationRequestDTO : BaseDTO
    {
        public int assetID { set; get; }

        public int assetTypeID { set; get; }

        public DateTime? lastMeasurementTimestamp { set; get; }
    }
}
