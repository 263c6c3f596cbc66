/*
 * Log sources with explicit values; no member has 2 or 3, so Backend is 1 and Client is 4.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum LogType
    {
        Undefined = 0,
        Backend = 1,
        Client = 4,
        Worker = 5,
        Database = 6,
        App = 7,
        Portal = 8,
        Gateway = 9,
        Ability = 10,
        ServIS = 11,
        SensorError = 12,
        UserFeedback = 13,
        UnhandledException = 14,
        AppMonitoring = 15
    }
}
