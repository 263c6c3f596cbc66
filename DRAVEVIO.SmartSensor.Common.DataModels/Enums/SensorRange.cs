/*
 * OutOfRange through Far run 0 to 3. Low is an alias of Far, All is 5 and Vibration is 6.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum SensorRange
    {
        OutOfRange=0,
        Close=1,
        Medium=2,
        Far=3,
        Off = OutOfRange,
        VeryClose = Close,
        Low = Far,
        Connected = 4,
        SRAccessory = OutOfRange,
        NotSetorEdwin = OutOfRange,
        Default = OutOfRange,
        Vibration = 6,
        All = 5
    }
}
