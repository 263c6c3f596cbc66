namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// These fields total 31 bytes, matching SensorParameters.TagConfigSize. Advertising interval
    /// example: a value of 159 gives (159+1)*625µs = 100 ms.
    /// </summary>
    public class CoMoTagConfig
    {
        /// <summary>
        ///  In g_rms
        /// </summary>
        public byte RmsThrshldX { get; set; }

        /// <summary>
        /// In g_rms
        /// </summary>
        public byte RmsThrshldY { get; set; }

        /// <summary>
        /// In g_rms
        /// </summary>
        public byte RmsThrshldZ { get; set; }

        /// <summary>
        /// In Hz: 100–1000Hz
        /// </summary>
        public float AccSampFreq { get; set; }

        /// <summary>
        /// In Hz: 0.977–100Hz
        /// </summary>
        public float MagSampFreq { get; set; }

        /// <summary>
        /// In 625µs Slot. Interval: Actual Interval = (BleFastAdvInterval+1)*625µs
        /// </summary>
        public ushort BleFastAdvInterval { get; set; }

        /// <summary>
        /// In second. Duration: (0x00000000=Indefinite)
        /// </summary>
        public uint BleFastAdvDuration { get; set; }

        /// <summary>
        /// In 625µs Slot. Interval. Actual Interval = (BleSlowAdvInterval+1)*625µs
        /// </summary>
        public ushort BleSlowAdvInterval { get; set; }

        /// <summary>
        /// In 0x00000000=Indefinite. 
        /// </summary>
        public uint BleSlowAdvDuration { get; set; }

        /// <summary>
        /// In second. Duration: if Val=0x00000000 by default
        /// </summary>
        public uint BleOffDuration { get; set; }

        /// <summary>
        /// In Minute. Interval (0x0000=Off)
        /// </summary>
        public ushort TrendInterval { get; set; }

        /// <summary>
        /// Counts as 2 of the 31 bytes in TagConfigSize.
        /// </summary>
        public ushort CrcField { get; set; }
    }
}
