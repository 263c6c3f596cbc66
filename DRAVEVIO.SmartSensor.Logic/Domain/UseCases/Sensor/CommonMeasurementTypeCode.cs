namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    /// <summary>
    /// Measurement type codes shared by the sensor types (the overall vibration RMS the running state is calibrated on).
    /// </summary>
    public static class CommonMeasurementTypeCode
    {
        /// <summary>
        /// Any comparison against this code sees the string value, not the constant name.
        /// </summary>
        public const string RMS = "RMS";
    }
}
