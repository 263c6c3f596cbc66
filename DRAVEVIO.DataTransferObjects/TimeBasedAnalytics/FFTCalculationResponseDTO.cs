namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// Magnitude is logarithmic (dB), so values below the reference level are negative.
    /// </summary>
    public class FFTCalculationResponseDTO : BaseDTO
    {
        /// <summary>
        /// The FFT Frequency value in Hz.
        /// </summary>
        public double frequency { get; set; }

        /// <summary>
        /// The FFT Magnitude value in dB.
        /// </summary>
        public double magnitude { get; set; }
    }
}
