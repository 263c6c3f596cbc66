/*
 * Kinds of firmware image an update can target.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    public enum DFUFirmwareUpdateType
    {
        Application,
        Bootloader,
        SoftDevice,
        SoftDeviceAndBootloader
    }
}
