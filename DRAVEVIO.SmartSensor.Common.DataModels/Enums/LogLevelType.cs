/*
 * Numbered 0 to 5 as declared, so Critical (5) sorts after Debug (4).
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum LogLevelType
    {
        Undefined = 0,
        Error,
        Warning,
        Info,
        Debug,
        Critical
    }
}
