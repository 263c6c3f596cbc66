namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    /// <summary>
    /// Device-status flags, then positive and negative deflection failure flags for each axis.
    /// </summary>
    public class NarrowBandAccSelfTestHealthModel
    {
        // Device section
        // Narrow band Accelerometer get device status
        public bool? commError { get; set; } // required
        /// <summary>
        /// Null for any flag means it was not reported, distinct from false.
        /// </summary>
        public bool? deviceNotFound { get; set; } // required
        public bool? verifyCodeCRC { get; set; } // required
        public bool? verifyRAM { get; set; } // required

        // Device self test status
        // IMPORTANT!
        // Self-test outputs are valid only after four samples have been
        // produced under self-test conditions. Self-test enables only
        // XYZ FIFO to register map.The FIFO must be configured,
        // and IIR_BYPASS must be disabled before entering self-test.
        // The DEC_RATE control bits must also be cleared before entering
        // self-test. Output values remain in the FIFO until you read them.

        // For self-test to pass, the self-test response (STx_OUT–ST_NORM)
        // has to exceed the ST min limit and stay below the ST max limit.

        // Deflection positive, xAxis
        public bool? xAxisPosSTFail { get; set; } // required

        // Deflection positive, yAxis
        public bool? yAxisPosSTFail { get; set; } // required

        // Deflection positive, zAxis
        public bool? zAxisPosSTFail { get; set; } // required

        // Deflection negative, xAxis
        public bool? xAxisNegSTFail { get; set; } // required
        // Deflection negative, yAxis
        public bool? yAxisNegSTFail { get; set; } // required
        // Deflection negative, zAxis
        public bool? zAxisNegSTFail { get; set; } // required
    }
}
