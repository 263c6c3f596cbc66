/*
 * Raw data parameter kinds with explicit, contiguous values 0 to 11; no JSON converter attribute
 * is applied here.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum RawDataParameterType
    {
        SamplingRate = 0,
        SampleCount = 1,
        Range = 2,
        Boost = 3,
        Channels = 4,
        Dither = 5,
        Gain = 6,
        PreDiv = 7,
        SNR = 8,
        StartTime = 9,
        HwSync = 10,
        BatteryRead = 11,
    }
}
