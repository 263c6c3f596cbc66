namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The self test results of the sensor.
    /// </summary>
    public class SmartSensorSelfTest
    {
        /// <summary>
        /// Whether the Michrophone is fault.
        /// </summary>
        public bool MicError { get; internal set; }

        /// <summary>
        /// Whether the accelerometer is fault.
        /// </summary>
        public bool AccError { get; internal set; }

        /// <summary>
        /// Whether the BMC temperature is fault.
        /// </summary>
        public bool TempBmcError { get; internal set; }

        /// <summary>
        /// Whether the SI temperature is fault.
        /// </summary>
        public bool TempSiError { get; internal set; }

        /// <summary>
        /// Whether the magneotometer is fault.
        /// </summary>
        public bool MagError { get; internal set; }

        /// <summary>
        /// The flag of X axix of the magnetometer.
        /// </summary>
        public bool MagXFlag { get; internal set; }

        /// <summary>
        /// The flag of Y axix of the magnetometer.
        /// </summary>
        public bool MagYFlag { get; internal set; }

        /// <summary>
        /// The flag of Z axix of the magnetometer.
        /// </summary>
        public bool MagZFlag { get; internal set; }

        /// <summary>
        /// The accelerometer reading in positive defection of each axix.
        /// </summary>
        public short[] AccPositiveDeflection { get; internal set; }

        /// <summary>
        /// The Accelerometer reading in negative defection of each axix.
        /// </summary>
        public short[] AccNegativeDeflection { get; internal set; }

        /// <summary>
        /// The SI temerature reading.
        /// </summary>
        public float TempSi { get; internal set; }

        /// <summary>
        /// The BMC temperature reading.
        /// </summary>
        public float TempBmc { get; internal set; }

        /// <summary>
        /// The raw microphone reading.
        /// </summary>
        public int[] MicrophoneRaw { get; internal set; }

        /// <summary>
        /// the microphone reading prossed with RMS, Mean, Min, Max and
        /// Signal to Noise Ratio (SNR)
        /// </summary>
        public MicrophoneData MicrophoneProcessed { get; internal set; }

        /// <summary>
        /// The checksum of all self test values. This is to ensure whether the
        /// data is transfered correctly from the sensor.
        /// </summary>
        public ushort Checksum { get; internal set; }

        /// <summary>
        /// A structure of processed microphone data.
        /// </summary>
        public class MicrophoneData
        {
            /// <summary>
            /// The RMS value of the raw microphone reading.
            /// </summary>
            public float Rms { get; internal set; }

            /// <summary>
            /// The mean value of the raw microphone reading.
            /// </summary>
            public float Mean { get; internal set; }

            /// <summary>
            /// The minimum value of the raw microphone reading.
            /// </summary>
            public int Min { get; internal set; }

            /// <summary>
            /// The maximum value of the raw microphone reading.
            /// </summary>
            public int Max { get; internal set; }

            /// <summary>
            /// An array of the calculated signal to noise ratio.
            /// </summary>
            public float[] Snrs { get; internal set; }
        }
    }
}
