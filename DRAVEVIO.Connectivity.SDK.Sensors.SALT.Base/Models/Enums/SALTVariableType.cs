/*
 * Byte codes naming the variables exchanged with the device, such as temperatures, fill level, the
 * Area, Plant and Point fields, and purge state. The codes skip 0x06, so an unknown byte cast to
 * this enum stays an unnamed value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    public enum SALTVariableType : byte
    {
        DeviceType = 0x01,
        LCSize = 0x02,
        TimeSetting = 0x03,
        MAC = 0x04,
        DeviceState = 0x05,
        ActualTemperature = 0x07,
        MinimumTemperature = 0x08,
        MaximumTemperature = 0x09,
        SoftwareVersion = 0x0A,
        BatteryLevel = 0x0B,
        FillLevel = 0x0C,
        Area = 0x0D,
        Plant = 0x0E,
        Point = 0x0F,
        Lubricant = 0x10,
        LastExchange = 0x11,
        NextExchange = 0x12,
        TxPower = 0x13,
        Rssi = 0x14,
        OverallDispenseValue = 0x15,
        DispenseValue = 0x16,
        PurgeCount = 0x17,
        PurgeStatus = 0x18,
        PINTimeout = 0x19,
        TimeValueUtc = 0x1A,
    }
}
