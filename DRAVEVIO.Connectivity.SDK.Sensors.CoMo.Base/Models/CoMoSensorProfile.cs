/*
 * Motor = 1 through LowSensitivity = 5; the default value 0 names no member.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoSensorProfile
    {
        Motor = 1,
        Pump,
        Turbo,
        Standard,
        LowSensitivity,
    }
}
