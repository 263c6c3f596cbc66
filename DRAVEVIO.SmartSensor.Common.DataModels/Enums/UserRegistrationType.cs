/*
 * Registration kinds, with Undefined as the default 0, then 1 to 4.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum UserRegistrationType
    {
        Undefined = 0,
        SelfRegisteredUser = 1,
        ManagedExternalUser = 2,
        Internal = 3,
        External = 4
    }
}
