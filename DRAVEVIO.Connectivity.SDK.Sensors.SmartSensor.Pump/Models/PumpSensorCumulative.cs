namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// Pump sensor cumulative
    ///</summary>
    public class PumpSensorCumulative
    {
        /// <summary>
        /// Total operating time
        /// </summary>
        public uint TotalOperatingTime { get; internal set; }
        
        /// <summary>
        /// Number of starts
        /// </summary>
        public ushort NumberOfStarts { get; internal set; }

        /// <summary>
        /// Computed Cumulative Crc
        ///</summary>
        public ushort Crc { get; internal set; }
    }
}
