/*
 * States reported during a sensor firmware update: reading data, connecting, writing the
 * bootloader and firmware, rebooting, verifying, and restoring the passkey, nameplate, config,
 * time and trend data.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public enum UpdateFirmwareState
    {
        ReadingMeasurements,
        ReadingSensorConfig,
        Connecting,
        WritingBootloader,
        WritingFirmware,
        Uploading,
        Rebooting,
        RestoringPasskey,
        CheckFirmwareIsUpdated,
        WritingNameplate,
        WritingSensorConfig,
        WritingTime,
        EraseTrendData,
        ConfigureTrendDataErase,
        ReadSensorValues,
        UploadSensorValues
    }
}
