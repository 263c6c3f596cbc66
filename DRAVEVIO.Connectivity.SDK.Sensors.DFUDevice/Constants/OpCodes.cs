/*
 * Byte-sized operation codes; value 0x05 has no member.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal enum OpCodes : byte
    {
        Create = 0x01,
        SetReceiptNotification = 0x02,
        CalculateCRC = 0x03,
        Execute = 0x04,
        Select = 0x06,
        MTUGet = 0x07,
        ObjectWrite = 0x08,
        Ping = 0x09,
        HWVersionGet = 0x0A,
        FWVersionGet = 0x0B,
        Abort = 0x0C
    }
}
