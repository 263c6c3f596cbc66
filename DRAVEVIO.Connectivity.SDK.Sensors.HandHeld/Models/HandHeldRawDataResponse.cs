/*
 * Holds the integer samples received for one raw data channel. The constructor sets the type and
 * starts with an empty, non-null Values list.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldRawDataResponse
    {
        public HandHeldRawDataType RawDataType { get; set; }

        public List<int> Values { get; set; }

        public HandHeldRawDataResponse(HandHeldRawDataType rawDataType)
        {
            RawDataType = rawDataType;
            Values = new List<int>();
        }
    }
}
