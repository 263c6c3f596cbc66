using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    /// <summary>
    /// Represents read number of measurements listener.
    /// </summary>
    public interface IReadMeasurementsNumberListener : IEcmDriveProcessorListener, IDeviceCommandListener<EcmError>
    {
        /// <summary>
        /// Notifies that measurements number was read.
        /// </summary>
        /// <param name="recordsCount">Represents the read number of measurements.</param>
        void OnMeasurementsNumberRead(int recordsCount);
    }
}
