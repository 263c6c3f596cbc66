using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    /// <summary>
    /// Adds no members. It types listeners for motor processors.
    /// </summary>
    public interface ICoMoMotorProcessorListener : ICoMoProcessorListener
    {
    }
}
