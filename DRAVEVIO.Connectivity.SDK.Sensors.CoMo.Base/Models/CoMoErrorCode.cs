/*
 * Several names share a value: HardwareError equals Busy (16), and TrendIsNotSelected and
 * Ctro0BTrendDataPackageNotAvailable equal NoData (61). Formatting such a value with ToString may
 * give any one of the names. InvalidResponseLength, at 256, falls outside the byte range.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoErrorCode
    {
        NotPermitted = 1,
        FileNotFound = 2,
        IOError = 5,
        OutOfMemory = 12,
        NotAuthenticated = 13,
        Busy = 16,
        NoDevice = 19,
        Invalid = 22,
        NoData = 61,
        Communication = 70,
        Corrupted = 80,
        OpNotSupported = 95,
        Timeout = 110,
        InProgress = 114,
        NoError = 0,
        Unknown = -1,
        HardwareError = Busy,
        TrendIsNotSelected = NoData,
        Ctro0BTrendDataPackageNotAvailable = NoData,
        InvalidResponseLength = 256,
    }
}
