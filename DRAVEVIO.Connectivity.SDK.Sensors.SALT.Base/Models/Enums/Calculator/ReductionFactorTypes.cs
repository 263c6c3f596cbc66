/*
 * Reduction factor strength from None to VeryStrong, with values 0 to 3.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ReductionFactorTypes
    {
        None,
        Moderate,
        Strong,
        VeryStrong
    }
}
