/*
 * Daily operating hours in four steps; the values are 0 to 3, not hours.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum OperatingTimePerDay
    {
        Hours8,
        Hours12,
        Hours16,
        Hours24
    }
}
