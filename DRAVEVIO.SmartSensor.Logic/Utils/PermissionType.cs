/*
 * Device permissions for camera, location, photos and storage, each with a fixed explicit value.
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public enum PermissionType
    {
        Camera = 2,
        Location = 4,
        Photos = 7,
        Storage = 11,
    }
}
