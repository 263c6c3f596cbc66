/*
 * Values are 1 to 3 and 9; Valid is an alias of Normal, and 0 names none.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum QualityIndex
    {
        OutOfRange = 1,
        OutOfOperationBoundaries = 2,
        UnableToCalculate = 3,
        Normal = 9,
        Valid = Normal
    }
}
