/*
 * Unit for lubrication recurrence, where 0x00 means no runtime.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    public enum SALTLubricationRecurrence : byte
    {
        NoRuntime = 0x00,
        Days = 0x01,
        Weeks = 0x02,
        Months = 0x03,
    }
}
