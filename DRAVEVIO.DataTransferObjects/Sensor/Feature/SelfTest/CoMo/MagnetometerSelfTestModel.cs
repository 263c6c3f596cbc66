namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    /// <summary>
    /// Same layout for X, Y and Z: float RMS plus 16-bit signed min, max and average.
    /// </summary>
    public class MagnetometerSelfTestModel
    {
        public MagnetometerSelfTestHealthModel health { get; set; } // required

        // xAxis
        // Magnetometer rms data, X-axis
        public float? rmsX { get; set; } // required
        // Magnetometer x-axis data related fields
        public short? minX { get; set; } // required
        /// <summary>
        /// Short holds -32768 to 32767; wider values cannot be stored.
        /// </summary>
        public short? maxX { get; set; } // required
        public short? averageX { get; set; } // required

        // yAxis
        // Magnetometer rms data, Y-axis
        public float? rmsY { get; set; } // required
        // Magnetometer y-axis data related fields
        public short? minY { get; set; } // required
        public short? maxY { get; set; } // required
        public short? averageY { get; set; } // required

        // zAxis
        // Magnetometer rms data, Z-axis
        public float? rmsZ { get; set; } // required
        // Magnetometer z-axis data related fields
        public short? minZ { get; set; } // required
        public short? maxZ { get; set; } // required
        public short? averageZ { get; set; } // required
    }
}
