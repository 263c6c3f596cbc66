/*
 * Request states numbered from Undefined 0 through Error 3.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum RawDataCollectionRequestValue
    {
        Undefined = 0,
        Pending = 1,
        Completed = 2,
        Error = 3
    }
}
