namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// This enumeration must be compatible with the MeasurementCollectModeFlags defined in SmartSensor.h of DRAVEVIOSmartSensor.
    /// Do Not change the value or delete items of this enumeration.
    /// </summary>
    /// 
    public enum AccelerometerRange
    {
        /// <summary>
        /// Underlying numbers equal the names (2, 4, 8, 16); Auto is 0, not 1.
        /// </summary>
        Auto = 0,
        Two = 2,
        Four = 4,
        Eight = 8,
        SixTeen = 16
    }
}
