namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    /// <summary>
    /// Per-axis X, Y and Z statistics: float RMS, 16-bit signed min, max and average.
    /// </summary>
    public class NarrowBandAccSelfTestModel
    {
        public NarrowBandAccSelfTestHealthModel health { get; set; } // required

        // rms data, xAxis
        public float? rmsX { get; set; } // required
        /// <summary>
        /// Min, max and average share the short range, -32768 to 32767.
        /// </summary>
        public short? minX { get; set; } // required
        public short? maxX { get; set; } // required
        public short? averageX { get; set; } // required

        // rms data, yAxis
        public float? rmsY { get; set; } // required
        public short? minY { get; set; } // required
        public short? maxY { get; set; } // required
        public short? averageY { get; set; } // required

        // rms data, zAxis
        public float? rmsZ { get; set; } // required
        public short? minZ { get; set; } // required
        public short? maxZ { get; set; } // required
        public short? averageZ { get; set; } // required
    }
}
