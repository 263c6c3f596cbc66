using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    /// <summary>
    /// Represents write time listener.
    /// </summary>
    public interface IWriteTimeListener : IEcmDriveProcessorListener, IDeviceCommandListener<EcmError>
    {
        /// <summary>
        /// Notifies that time was written.
        /// </summary>
        void OnTimeWrite();
    }
}
