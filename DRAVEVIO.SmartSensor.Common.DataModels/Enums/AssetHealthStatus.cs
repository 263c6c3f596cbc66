/*
 * Health levels, with Undefined as the default 0, then Healthy, Weak and Critical.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum AssetHealthStatus
    {
        Undefined,
        Healthy,
        Weak,
        Critical
    }
}
