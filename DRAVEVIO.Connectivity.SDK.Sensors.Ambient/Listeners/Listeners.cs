using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners
{
    /// <summary>
    /// Base listener of the ambient sensor's processors.
    /// </summary>
    public interface IAmbientSensorProcessorListener : IDeviceCommandListener<CommandErrorBase>
    {
    }

    /// <summary>
    /// Listener of the read measurements command.
    /// </summary>
    public interface IReadMeasurementsListener : IAmbientSensorProcessorListener
    {
    }
}
