namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum OperatingMode
    {
        /// <summary>
        /// 0 is also what GetOperatingMode returns when the sensor reported no mode.
        /// </summary>
        StandardMode = 0,
        FlightMode = 1, //Sensor was created and enant it is not preasked.
        ArmedMode = 2, //Smart sensor is logically configured, but no measurements are taken.
        DeepSleepMode = 3, //SHOCK DETECTION Mode. No BLE traffic
        Full = 4,
        PerformanceOnly = 5,
        OffSleep = 6,
        Operating = 7,
        Transport = 8,
        Vibration = 9,
        AlarmVibration = 10,
        Temperature = 11,
        AlarmTemperature = 12,
        Normal = 13,
        DEFAULT = StandardMode
    }
}
