/*
 * Extends the condition index status with a timestamp and a decimal value, so each instance is one
 * timestamped status reading.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.ConditionIndex
{
    public class ConditionIndexStatusValueDTO : ConditionIndexStatusDTO
    {
        // timeStamp
        public DateTime timestamp { get; set; }

        // value
        public decimal value { get; set; }
    }
}
