/*
 * Groups a sensor's calibration values: nullable scalar offsets for battery voltage, temperatures,
 * piezo accelerometer and microphone, and two MEMS offsets that derive an axis mask from which
 * axes hold constants.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoCalibrationData
    {
        internal string FirmwareVersion { get; set; }
        public float? BatteryVoltageOffset { get; set; }
        public float? SkinTemperatureOffset { get; set; }
        public float? CPUTemperatureOffset { get; set; }
        public float? PiezoAccelerometerOffset { get; set; }
        public float? DigitalMicrophoneOffset { get; set; }
        public CoMoCalibrationMEMSOffset MEMSAccelerometer { get; set; }
        public CoMoCalibrationMEMSOffset MEMSMagnetometer { get; set; }
    }
}
