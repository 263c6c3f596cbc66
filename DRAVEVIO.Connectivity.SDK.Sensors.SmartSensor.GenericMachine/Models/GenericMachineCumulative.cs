using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// Contains data relative to runtime statistics about the machine.
    /// </summary>
    public class GenericMachineCumulative
    {
        /// <summary>
        /// Validity check code (cyclic redundancy check)
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        /// Running or Idle
        /// </summary>
        public byte MotorStatus { get; set; }

        /// <summary>
        /// Running or Idle
        /// </summary>
        public byte PreviousMotorStatus { get; set; }

        /// <summary>
        /// Number of starts
        /// </summary>
        public ushort NumberOfStarts { get; set; }

        /// <summary>
        /// Total operating time (hours)
        /// </summary>
        public ushort OperatingTime { get; set; }

        /// <summary>
        /// Time since being Running (seconds)
        /// </summary>
        public uint StartTimeSeconds { get; set; }

        /// <summary>
        /// Power consumed (kilowatt per hour)
        /// </summary>
        public float TotalPowerConsumed { get; set; }

        /// <summary>
        /// This has no unit note like its neighbours. As a DateTime, its Kind (UTC, local or
        /// unspecified) is whatever the code filling it set, so check it before comparing with
        /// Unix-second timestamps.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
