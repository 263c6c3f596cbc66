/*
 * Health status of a condition index as a ConditionIndexStatus value, with an optional status code
 * and message alongside it.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    public class ConditionIndexStatusDTO : BaseDTO
    {
        // health status
        public ConditionIndexStatus status { get; set; }

        // nullable status code
        public string statusCode { get; set; }

        // nullable message
        public string statusCodeMessage { get; set; }
    }
}
