/*
 * Header command codes exchanged with the device. The values skip 0x06 and 0x09, so casting an
 * arbitrary byte may give an unnamed member.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    internal enum SALTHeaderCommand : byte
    {
        GetData = 0x01,
        SendData = 0x02,
        SetData = 0x03,
        Identify = 0x04,
        PIN = 0x05,
        UpdateStart = 0x07,
        UpdateReady = 0x08,
        UpdateTransmit = 0x0A,
        UpdateEnd = 0x0B,
        On = 0x0C,
        Off = 0x0D,
        Purge = 0x0E,
        ClearError = 0x0F,
        PurgeCancel = 0x10,
        Ack = 0xFF
    }
}
