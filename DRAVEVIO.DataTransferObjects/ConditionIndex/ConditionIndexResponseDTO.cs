using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    /// <summary>
    /// Asset Condition Index get name, status(from the last time we calculated)
    /// </summary>
    public class ConditionIndexResponseDTO : BaseDTO
    {
        /// <summary>
        /// Groups all listed condition indexes under a single assetID.
        /// </summary>
        public int assetID { get; set; }

        // condition index info
        public IList<ConditionIndexDTO> condition { get; set; }
    }
}
