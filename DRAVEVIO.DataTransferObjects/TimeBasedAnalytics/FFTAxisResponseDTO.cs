using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// One entry per sensor axis; each data value pairs a frequency in Hz with a magnitude in dB.
    /// </summary>
    public class FFTAxisResponseDTO : BaseDTO
    {
        /// <summary>
        /// The name of the Sensor Axis. e.g. Acceleration_X
        /// </summary>
        public string sensorAxisName { get; set; }

        /// <summary>
        /// The FFT data points.
        /// </summary>
        public IList<FFTCalculationResponseDTO> sensorAxisDataValues { get; set; }
    }
}
