/*
 * Names one raw data channel to request. The sampling frequency is internal, and the constructor
 * leaves it unset.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldRawDataRequest
    {
        public HandHeldRawDataType RawDataType { get; set; }

        internal float SamplingFrequency { get; set; }

        public HandHeldRawDataRequest(HandHeldRawDataType rawDataType)
        {
            RawDataType = rawDataType;
        }
    }

}
