namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// Measurement data for a specific time.
    /// </summary>
    public class GenericMachineTrend
    {
        /// <summary>
        /// Validity check code (cyclic redundancy check)
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        ///  The timestamp in seconds based on the Unix epoch.
        ///  Format is a signed long, although guaranteed to be a positive value.
        /// </summary>
        public long TimestampSeconds { get; set; }

        /// <summary>
        /// Accelerometer reading in X Axis. The units is "g's" (9.80665 m/s^2).
        /// </summary>
        public float AccelerationX { get; set; }

        /// <summary>
        /// Accelerometer reading in Y Axis. The units is "g's".
        /// </summary>
        public float AccelerationY { get; set; }

        /// <summary>
        /// Accelerometer reading in Z Axis. The units is "g's".
        /// </summary>
        public float AccelerationZ { get; set; }

        /// <summary>
        /// Skin temperature. The units are degrees Celsius.
        /// </summary>
        public float SkinTemperature { get; set; }

        /// <summary>
        /// Count of the number of times the battery in the tag has browned out
        /// </summary>
        public byte BrownOutCounter { get; set; }

        /// <summary>
        /// Full state voltage
        /// </summary>
        public ushort FullStateVoltage { get; set; }

        /// <summary>
        /// Zero state voltage
        /// </summary>
        public ushort ZeroStateVoltage { get; set; }
    }
}
