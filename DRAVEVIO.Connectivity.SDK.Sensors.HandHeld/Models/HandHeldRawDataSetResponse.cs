/*
 * Groups measurement information with raw samples keyed by channel type, at most one response per
 * type. The dictionary is created empty so that callers can add entries directly.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldRawDataSetResponse
    {
        public HandHeldMeasurementInformation MeasurementInformation { get; set; }

        public Dictionary<HandHeldRawDataType, HandHeldRawDataResponse> RawDataSet { get; set; }

        public HandHeldRawDataSetResponse()
        {
            RawDataSet = new Dictionary<HandHeldRawDataType, HandHeldRawDataResponse>();
        }
    }
}
