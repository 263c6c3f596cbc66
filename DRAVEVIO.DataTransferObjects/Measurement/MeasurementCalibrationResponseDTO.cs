namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Measurement Calibration Response DTO
    /// </summary>
    public class MeasurementCalibrationResponseDTO : MeasurementCalibrationRequestDTO
    {
        /// <value> Asset ID </value>
        public int assetID { get; set; }
        /// <value> Measurement Type Name </value>
        public string measurementTypeName { get; set; }
    }
}
