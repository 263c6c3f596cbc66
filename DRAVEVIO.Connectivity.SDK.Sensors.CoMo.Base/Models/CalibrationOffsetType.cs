/*
 * Input to ReadCalibrationOffset, numbered in order from BatteryVoltage = 0 to DigitalMicrophone =
 * 6.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CalibrationOffsetType
    {
        BatteryVoltage = 0,
        SkinTemperature,
        CPUTemperature,
        MEMSAccelerometer,
        MEMSMagnetometer,
        PiezoAccelerometer,
        DigitalMicrophone,
    }
}
