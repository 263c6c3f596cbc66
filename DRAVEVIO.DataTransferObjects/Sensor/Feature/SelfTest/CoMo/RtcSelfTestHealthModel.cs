namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class RtcSelfTestHealthModel
    {
        // Real-Time Clock module section
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required
        /// <summary>
        /// Nullable, so an unreported read-back check differs from false.
        /// </summary>
        public bool? timeReadBack { get; set; } // required
    }
}
