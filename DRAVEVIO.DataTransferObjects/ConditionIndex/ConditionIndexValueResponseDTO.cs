using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    /// <summary>
    /// Asset Condition Index Value
    /// </summary>
    public class ConditionIndexValueResponseDTO : BaseDTO
    {
        /// <summary>
        /// Parallels ConditionIndexResponseDTO, but lists value histories instead of single
        /// statuses.
        /// </summary>
        public int assetID { get; set; }

        // condition index value info
        public IList<ConditionIndexValueDTO> values { get; set; }
    }
}
