/*
 * Four rising temperature bands for a reduction factor, with values 0 to 3.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ReductionFactorTemperature
    {
        SmallerThan75,
        Between75And85,
        Between85And110,
        GreaterThan110
    }
}
