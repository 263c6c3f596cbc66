/*
 * Mounting orientations without a JSON converter: Portrait 0 and Landscape 1.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum SensorMountingOrientation
    {
        Portrait,
        Landscape
    }
}
