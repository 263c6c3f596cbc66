/*
 * Condition index key and name, with a list of timestamped status values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    public class ConditionIndexValueDTO : ConditionIndexBaseDTO
    {
        // condition index status values
        public IList<ConditionIndexStatusValueDTO> conditionIndexStatusValues { get; set; }
    }
}
