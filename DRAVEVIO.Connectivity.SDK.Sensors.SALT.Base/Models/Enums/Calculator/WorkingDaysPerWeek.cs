/*
 * Working days per week; each value is one less than its day count.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum WorkingDaysPerWeek
    {
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven
    }
}
