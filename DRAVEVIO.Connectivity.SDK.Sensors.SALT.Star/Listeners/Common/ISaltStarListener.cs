using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Listeners.Common
{
    /// <summary>
    /// All the SALT Star command listeners in one.
    /// </summary>
    public interface ISaltStarListener : ISALTListener, IWriteTimeListener
    {
    }
}
