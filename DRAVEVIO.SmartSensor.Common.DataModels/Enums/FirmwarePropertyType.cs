/*
 * Firmware property kinds numbered 1 to 6, with no zero member, so the default value 0 names none
 * of them.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum FirmwarePropertyType
    {
        ClearTrendData = 1,
        ClearCumulativeData = 2,
        ClearTagConfig = 3,
        ClearNameplateData = 4,
        ClearFlashData = 5,
        EnablePasskeyRecovery = 6
    }
}
