using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models
{
    /// <summary>
    /// Output model for ambient sensor's measurements.
    /// </summary>
    public class AmbientMeasurementsResponse
    {
        /// <summary>
        /// Gets or sets temperature
        /// </summary>
        public double Temperature { get; set; }
        /// <summary>
        /// Gets or sets humidity
        /// </summary>
        public double Humidity { get; set; }
        /// <summary>
        /// Gets or sets timestamp.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
