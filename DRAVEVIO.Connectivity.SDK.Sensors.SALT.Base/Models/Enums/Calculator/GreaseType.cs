/*
 * Grease base choice for the calculator: Mineral 0, Synthetic 1.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum GreaseType
    {
        Mineral,
        Synthetic,
    }
}
