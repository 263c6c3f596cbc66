/*
 * Maintenance activity kinds: only FOTA, value 1, besides Undefined 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum MaintenanceActivityType
    {
        Undefined = 0,
        FOTA = 1,
    }
}
