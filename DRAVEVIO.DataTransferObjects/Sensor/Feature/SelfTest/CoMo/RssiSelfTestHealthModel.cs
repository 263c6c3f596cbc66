namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    /// <summary>
    /// Its single flag has no required marker and may stay null.
    /// </summary>
    public class RssiSelfTestHealthModel
    {
        // Read RSSI data section
        public bool? rssiDataCollectionFailed { get; set; }
    }
}
