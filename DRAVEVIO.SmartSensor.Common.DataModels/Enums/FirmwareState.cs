/*
 * Firmware states numbered from Undefined 0 through Deleted 5.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum FirmwareState
    {
        Undefined = 0,
        Created = 1,
        Available = 2,
        Online = 3,
        PhasedOut = 4,
        Deleted = 5
    }
}
