/*
 * Five rising percentage bands for a reduction factor, with values 0 to 4.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ReductionFactorPercentage
    {
        SmallerThan10,
        Between10And15,
        Between15And25,
        Between25And35,
        GreaterThan35
    }
}
