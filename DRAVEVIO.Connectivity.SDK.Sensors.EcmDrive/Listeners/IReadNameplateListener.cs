using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    /// <summary>
    /// Represents read nameplate listener.
    /// </summary>
    public interface IReadNameplateListener : IEcmDriveProcessorListener, IDeviceCommandListener<EcmError>
    {
        /// <summary>
        /// Notifies that nameplate was read.
        /// </summary>
        /// <param name="nameplate">Represents read nameplate.</param>
        void OnNameplateRead(EcmDriveNameplate nameplate);
    }
}
