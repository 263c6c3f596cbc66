/*
 * Public byte-sized result codes; values 0x06 and 0x09 have no member, and zero is Invalid.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    public enum ResponseCodes : byte
    {
        Invalid = 0x00,
        Success = 0x01,
        OpCodeNotSupported = 0x02,
        InvalidParameter = 0X03,
        InsufficientResources = 0x04,
        InvalidObject = 0x05,
        UnsupportedType = 0x07,
        OperationNotPermitted = 0x08,
        OperationFailed = 0x0A,
        ExtError = 0x0B
    }
}
