/*
 * No explicit values, so Normal = 0 through AlarmTemperature = 7.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoOperatingMode
    {
        Normal,
        Flight,
        Armed,
        DeepSleep,
        Vibration,
        AlarmVibration,
        Temperature,
        AlarmTemperature
    }
}
