/*
 * Condition index key and name, extended with a single status object.
 */
namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    public class ConditionIndexDTO : ConditionIndexBaseDTO
    {
        // condition index status
        public ConditionIndexStatusDTO conditionIndexStatus { get; set; }
    }
}
