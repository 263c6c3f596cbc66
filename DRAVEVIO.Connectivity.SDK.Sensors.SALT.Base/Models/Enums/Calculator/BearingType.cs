/*
 * Bearing kinds for the calculator, with values 0 to 3.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum BearingType
    {
        Ball,
        Tapered,
        Spherical,
        Other
    }
}
