namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Sensor calibration offset.
    /// </summary>
    public class CoMoCalibrationOffset
    {
        /// <summary>
        /// The type of calibration offset.
        /// </summary>
        public CalibrationOffsetType SubType { get; set; }
        /// <summary>
        /// The actual value of the calibration offset. Height value range -90(C) to 90(C); volt value range -7(V) to 7(V).
        /// </summary>
        public float? Offset { get; set; }
        /// <summary>
        /// MEMS Offset
        /// </summary>
        public CoMoCalibrationMEMSOffset MEMSOffset { get; set; }
    }
}
