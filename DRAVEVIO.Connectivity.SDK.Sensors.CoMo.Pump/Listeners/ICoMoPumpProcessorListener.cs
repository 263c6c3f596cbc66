using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Adds no members. It gives pump listeners their own type while keeping the base callbacks.
    /// </summary>
    public interface ICoMoPumpProcessorListener : ICoMoProcessorListener
    {
    }
}
