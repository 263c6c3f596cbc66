namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Do Not change the value or delete items of this enumeration.
    /// </summary>
    public enum SpeedRotationDirection
    {
        /// <summary>
        /// Clockwise is 0 and the default; CounterClockwise is implicitly 1.
        /// </summary>
        Clockwise = 0,
        CounterClockwise,
    }
}
