/*
 * Reasons run 1 to 9 with no zero member, so default(DeletetionReason) is an unnamed 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum DeletetionReason
    {
        BrokenAsset = 1,
        Maintenance = 2,
        SensorChange = 3,
        Other = 4,
        AssetUpgrade = 5,
        MachineRemoved = 6, StopMeasurement = 7, AssetModification = 8, AssetReplacement = 9
    }
}
