/*
 * Metric is 1, Imperial is 2, and SI is an alias of Metric; no member is 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum MeasurementUnitStandard
    {
        Metric = 1,
        Imperial = 2,
        SI = Metric
    }
}
