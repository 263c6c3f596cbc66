/*
 * Byte codes for SALT hardware variants, including an unconfigured state.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    public enum SALTDeviceTypeValue : byte
    {
        Undefined = 0x00,
        Star = 0x01,
        StarControl = 0x02,
        Ultra = 0x03,
        Unconfigured = 0x0F,
    }
}
