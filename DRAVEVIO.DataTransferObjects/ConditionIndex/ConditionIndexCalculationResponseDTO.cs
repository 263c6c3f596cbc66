/*
 * Result of a condition index calculation for one asset: creation time, key, a double value, a
 * nullable health status ID, and a status code with its message.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    /// <summary>
    /// Condition Index Calculation Response
    /// </summary>
    public class ConditionIndexCalculationResponseDTO : BaseDTO
    {
        public int assetID { set; get; }
        public DateTime createdOn { set; get; }
        public string key { set; get; }
        public int? healthStatusID { set; get; }
        public double value { set; get; }
        public string statusCode { set; get; }
        public string statusCodeMessage { set; get; }
    }
}
