/*
 * Device kinds, with Undefined as 0, then Mobile 1 and Gateway 2.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum DeviceType
    {
        Undefined = 0,
        Mobile = 1,
        Gateway = 2
    }
}
