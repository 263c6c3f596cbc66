/*
 * Collects per-sensor raw-data settings sent together: accelerometer, magnetometer, ADC and
 * microphone parameters plus hardware-sync and battery-read options.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataSimultaneousRequest" />
    public class CoMoRawDataSimultaneousRequest
    {
        public CoMoRawDataAccRequest AccelerometerRequest { get; set; }
        public CoMoRawDataMagRequest MagnetometerRequest { get; set; }
        public CoMoRawDataADCRequest ADCRequest { get; set; }
        public CoMoRawDataMicRequest MicrophoneRequest { get; set; }
        public CoMoHwSyncBatteryReadRequest HwSyncBatteryReadRequest { get; set; }
    }
}
