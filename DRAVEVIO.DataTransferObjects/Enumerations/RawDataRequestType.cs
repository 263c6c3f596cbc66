/*
 * Raw data sources with explicit values 0 to 5, from Accelerometer to HwSyncBatteryRead.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum RawDataRequestType
    {
        Accelerometer = 0,
        Magnetometer = 1,
        Accelerometer2 = 2,
        Microphone = 3,
        ADC = 4,
        HwSyncBatteryRead = 5
    }
}
