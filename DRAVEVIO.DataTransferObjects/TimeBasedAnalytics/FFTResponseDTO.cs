using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// All axes share one timestamp, taken from the time-domain reading the spectra were computed
    /// from.
    /// </summary>
    public class FFTResponseDTO: BaseDTO
    {
        /// <summary>
        /// The timestamp of the Time Domain readings the FFT data is based from.
        /// </summary>
        public DateTime timestamp { get; set; }

        /// <summary>
        /// The collection of FFT per axis. Each item is a collection of computed frequency and magnitude.
        /// </summary>
        public IList<FFTAxisResponseDTO> dataValues { get; set; }
    }
}
