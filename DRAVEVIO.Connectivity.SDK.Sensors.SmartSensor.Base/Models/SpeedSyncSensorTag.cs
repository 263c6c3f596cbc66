/*
 * Lists the two speed-sync sensor kinds: pump and motor.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public enum SpeedSyncSensorType
    {
        Pump,
        Motor
    }
}
