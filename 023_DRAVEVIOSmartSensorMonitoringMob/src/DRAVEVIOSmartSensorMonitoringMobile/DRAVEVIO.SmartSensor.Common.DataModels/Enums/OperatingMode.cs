namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum OperatingMode
    {
        StandardMode = 0,
        FlightMode = 1, //Sensor was created and enant it is not preasked.
        ArmedMode = 2, //Smart sensor is logically configured, but no measurements are taken.
        DeepSleepMode = 3, //SHOCK DETECTION Mode. No BLE traffic
    }
}
