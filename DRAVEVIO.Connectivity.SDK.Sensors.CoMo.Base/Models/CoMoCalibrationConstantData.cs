namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Calibration constant data.
    /// </summary>
    /// <remarks>The calibration constant offset is reserved for future use.</remarks>
    public class CoMoCalibrationConstantData
    {
        /// <summary>
        /// Calibration Constant value of X axis
        /// </summary>
        public float? CalibrationConstantX { get; set; }

        /// <summary>
        /// Calibration Constant value of Y axis
        /// </summary>
        public float? CalibrationConstantY { get; set; }

        /// <summary>
        /// Calibration Constant value of Z axis
        /// </summary>
        public float? CalibrationConstantZ { get; set; }
    }
}
