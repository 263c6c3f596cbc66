using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor cumulative.
    /// </summary>
    public class SmartSensorCumulative
    {
        /// <summary>
        /// Gets or sets the CRC.
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        /// Gets or sets the motor status.
        /// </summary>
        public byte MotorStatus { get; set; }

        /// <summary>
        /// Gets or sets the previous motor status.
        /// </summary>
        public byte PreviousMotorStatus { get; set; }

        /// <summary>
        /// Gets or sets the number of starts.
        /// </summary>
        public ushort NumberOfStarts { get; set; }

        /// <summary>
        /// Gets or sets the operating time.
        /// </summary>
        public ushort OperatingTime { get; set; }

        /// <summary>
        /// Gets or sets the start time seconds.
        /// </summary>
        public uint StartTimeSeconds { get; set; }

        /// <summary>
        /// Gets or sets the total power consumed.
        /// </summary>
        public float TotalPowerConsumed { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
