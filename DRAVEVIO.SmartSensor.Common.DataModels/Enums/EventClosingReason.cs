/*
 * Closing reasons run 0 to 4; Invalid is an alias of None, and both are 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum EventClosingReason
    {
        None = 0,
        Dismiss = 1,
        FalseAlarm = 2,
        Corrected = 3,
        Auto = 4,
        Invalid = None
    }
}
