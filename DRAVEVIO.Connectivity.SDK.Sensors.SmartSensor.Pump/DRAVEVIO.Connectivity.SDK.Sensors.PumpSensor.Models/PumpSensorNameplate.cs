using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// Nameplate values for a pump sensor. PumpSensorEncoder writes the fields in its own fixed
    /// order and computes a new checksum, so the Crc set here is not the one sent. MotorType goes
    /// out only for firmware 2.1 or later.
    /// </summary>
    public class PumpSensorNameplate
    {
        /// <summary>
        /// Get pump Type
        /// </summary>
        public PumpType Type { get; set; }

        /// <summary>
        /// Get sensor model
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Get the Speed control type
        /// </summary>
        public SpeedControlType MotorType { get; set; }

        /// <summary>
        /// Get the voltage [V] from equipment's nameplate
        /// </summary>
        public float Voltage { get; set; }

        /// <summary>
        /// Get the rotation speed [RPM] from equipment's nameplate
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// Get the frequency [Hz] from equipment's nameplate
        /// </summary>
        public float Frequency { get; set; }

        /// <summary>
        /// Get the current [A] from equipment's nameplate
        /// </summary>
        public float Current { get; set; }

        /// <summary>
        /// Get the power [KW] from equipment's nameplate
        /// </summary>
        public float Power { get; set; }

        /// <summary>
        /// Get the number of pumpBlades
        /// </summary>
        public byte NumberOfBlades { get; set; }

        /// <summary>
        /// Get the flow [m^3/h]
        /// </summary>
        public float RatedFlow { get; set; }

        /// <summary>
        /// Get the maximum pressure of pump
        /// </summary>
        public float MaximumPressure { get; set; }

        /// <summary>
        /// Get the maximum temperature of fluid
        /// </summary>
        public float MaximumFluidTempreture { get; set; }

        /// <summary>
        /// Get the head pressure
        /// </summary>
        public float HeadPressure { get; set; }

        /// <summary>
        /// Get the Crc check value
        /// </summary>
        public UInt16 Crc { get; set; }

        /// <summary>
        /// Check whether the sensor has Nameplate set
        /// </summary>
        internal Boolean NoNameplateSet { get; set; }
    }
}
