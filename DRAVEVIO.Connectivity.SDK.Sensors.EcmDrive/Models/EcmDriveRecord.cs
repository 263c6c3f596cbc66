namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// One measurement sample. The field types fix the ranges. Timestamp is a uint count of
    /// milliseconds, so it reaches at most 4,294,967,295 ms, about 49.7 days after the measurement
    /// starts. The sbyte temperatures hold -128 to 127 °C. The byte fields hold 0 to 255. Current
    /// and power are the only fractional values.
    /// </summary>
    public class EcmDriveRecord
    {
        /// <summary>
        /// Gets or sets the amount of milliseconds passed since the start of measurement.
        /// </summary>
        public uint Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the degrees Celsius of drive temperature.
        /// </summary>
        public sbyte DriveTemperature { get; set; }

        /// <summary>
        /// Gets or sets the degrees Celsius of ambient temperature.
        /// </summary>
        public sbyte AmbTemperature { get; set; }

        /// <summary>
        /// Gets or sets the volts of the DC bus ripple voltage.
        /// </summary>
        public byte DcBusRippleVoltage { get; set; }

        /// <summary>
        /// Gets or sets the digital input status.
        /// </summary>
        public byte DigitalInputStatus { get; set; }

        /// <summary>
        /// Gets or sets the volts of the DC bus voltage.
        /// </summary>
        public int DcBusVoltage { get; set; }

        /// <summary>
        /// Gets or sets the revolutions per minute of the motor output speed.
        /// </summary>
        public int MotorOutputSpeed { get; set; }

        /// <summary>
        /// Gets or sets the volts of the motor output voltage.
        /// </summary>
        public int MotorOutputVoltage { get; set; }

        /// <summary>
        /// Gets or sets the ampere of the motor output current.
        /// </summary>
        public float MotorOutputCurrent { get; set; }

        /// <summary>
        /// Gets or sets the newton per meter of the motor output torque.
        /// </summary>
        public int MotorOutputTorque { get; set; }

        /// <summary>
        /// Gets or sets the watt of the motor output power.
        /// </summary>
        public float MotorOutputPower { get; set; }

        /// <summary>
        /// Gets or sets the drive status.
        /// </summary>
        public EcmDriveStatus DriveStatus { get; set; }

        /// <summary>
        /// Gets or sets the drive status error code.
        /// </summary>
        public byte DriveStatusErrorCode { get; set; }
    }
}
