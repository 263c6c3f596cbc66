/*
 * Lists the raw data channels to fetch in one request. The list starts null.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldRawDataSetRequest
    {
        public List<HandHeldRawDataRequest> RawDataTypes { get; set; }
    }
}
