namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// This enumeration must be compatible with the BatteryLevel defined in SmartSensor.h of DRAVEVIOSmartSensor.
    /// Do Not change the value or delete items of this enumeration.
    /// </summary>
    public enum BatteryLevel
    {
        /// <summary>
        /// Positional values 0 to 4. The aliases add no new values.
        /// </summary>
        Unknown,
        Empty,
        Low,
        Medium,
        Full,
        Good15 = Full,
        Low15 = Low,
        Depleted = Empty,
        BatteryGood = Full, BatteryLow = Low, BatteryBad = Empty
    }
}
