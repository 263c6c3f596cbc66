using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common
{
    /// <summary>
    /// Base listener of the EcmDrive processors.
    /// </summary>
    public interface IEcmDriveProcessorListener : IDeviceCommandListener<EcmError>
    {
    }

    /// <summary>
    /// Listener of all EcmDrive commands.
    /// </summary>
    public interface IEcmDriveListener : IEcmDriveProcessorListener
    {
    }
}
