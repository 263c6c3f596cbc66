using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI Measurement response model
    /// </summary>
    public class SmartHMIMeasurementsResponse
    {
        /// <summary>
        /// Gets or sets the primary variable (Temperature)
        /// </summary>
        public float PV { get; set; }

        /// <summary>
        /// Gets or sets the unit of primary variable (Temperature)
        /// </summary>
        public SmartHMIMeasurementUnit PVUnit { get; set; }

        /// <summary>
        /// Gets or sets the secondary  variable
        /// </summary>
        public float SV { get; set; }

        /// <summary>
        /// Gets or sets the unit of secondary variable
        /// </summary>
        public SmartHMIMeasurementUnit SVUnit { get; set; }

        /// <summary>
        /// Gets or sets the tertinary variable
        /// </summary>
        public float TV { get; set; }

        /// <summary>
        /// Gets or sets the unit of tertiary variable
        /// </summary>
        public SmartHMIMeasurementUnit TVUnit { get; set; }

        /// <summary>
        /// Gets or sets the quaternary variable
        /// </summary>
        public float QV { get; set; }

        /// <summary>
        /// Gets or sets the unit of quaternary variable (Temperature)
        /// </summary>
        public SmartHMIMeasurementUnit QVUnit { get; set; }

        /// <summary>
        /// Gets or sets the Active diagnostics (flags 0-31)
        /// </summary>
        public byte[] ActiveDiagnostics { get; set; }

        /// <summary>
        /// Gets or sets the NAMUR diagnostic information
        /// </summary>
        public byte NAMURDiagnostic { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
