/*
 * Field names for BLE connection tuning, numbered 0 to 3; each Description repeats its member name
 * exactly, so renaming a member needs the matching Description changed too.
 */
using DRAVEVIO.DataTransferObjects.Converters;
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum BLEConnectionImproveFields
    {
        [Description("BleMode")]
        BleMode,
        [Description("BleAdvInterval")]
        BleAdvInterval,
        [Description("BleOnTime")]
        BleOnTime,
        [Description("BleOffTime")]
        BleOffTime
    }
}
