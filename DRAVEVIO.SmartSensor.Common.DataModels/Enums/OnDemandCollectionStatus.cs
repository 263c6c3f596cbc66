/*
 * Values are explicit, so InternalError is 999 and Collecting is 5 even though Collecting is
 * declared last.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum OnDemandCollectionStatus
    {
        CompletedSuccessfully = 0,
        SensorNotFound = 1,
        WrongPasskey = 2,
        ConnectionFailed = 3,
        NoMeasurement = 4,
        InternalError = 999,
        Collecting = 5,
    }
}
