using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Listeners.Common
{
    /// <summary>
    /// All the SALT Ultra command listeners in one.
    /// </summary>
    public interface ISaltUltraListener : ISALTListener
    {
    }
}
