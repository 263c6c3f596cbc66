/*
 * Event log kinds; All is 0, and the values skip from Comment 4 to Maintenance 8.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum EventLogType
    {
        All = 0,
        Recommendations = 1,
        Alarms = 2,
        Alerts = 3,
        Comment = 4,
        Maintenance = 8,
        Diagnostic = 9
    }
}
