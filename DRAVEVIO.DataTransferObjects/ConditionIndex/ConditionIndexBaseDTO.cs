namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    /// <summary>
    /// Shared key and name for ConditionIndexDTO and ConditionIndexValueDTO.
    /// </summary>
    public class ConditionIndexBaseDTO : BaseDTO
    {
        // condition index key - internal ID
        public string conditionIndexKey { get; set; }

        // condition index measurement type name
        public string conditionIndexName { get; set; }
    }
}
