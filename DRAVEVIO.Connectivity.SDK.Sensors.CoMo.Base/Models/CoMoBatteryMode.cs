/*
 * Runs from Normal = 0 through BatteryDrained = 3 in declaration order.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoBatteryMode
    {
        Normal = 0,
        Degraded1,
        Degraded2,
        BatteryDrained,
    }
}
