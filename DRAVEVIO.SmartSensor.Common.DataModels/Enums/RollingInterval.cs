/*
 * Infinite is 0; Year to Minute run 1 to 5.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum RollingInterval
    {
        Infinite = 0,
        Year = 1,
        Month = 2,
        Day = 3,
        Hour = 4,
        Minute = 5
    }
}
