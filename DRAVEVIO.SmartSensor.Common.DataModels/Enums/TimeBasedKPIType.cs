/*
 * Time-based KPI kinds numbered 1 to 3; no member has the value 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum TimeBasedKPIType
    {
        ConditionIndex = 1,
        AnomalyDetection = 2,
        RawData = 3
    }
}
