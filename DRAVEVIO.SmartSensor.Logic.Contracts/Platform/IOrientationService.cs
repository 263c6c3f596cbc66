/*
 * Platform contract to restrict screen orientation, with the OrientationType choices Portrait,
 * Landscape and All.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IOrientationService
    {
        void SetSupportedOrientation(OrientationType orientation);
    }

    public enum OrientationType
    {
        Portrait,
        Landscape,
        All
    }
}
