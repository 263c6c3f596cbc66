using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    /// <summary>
    /// Interface to be implemented by <see cref="DRAVEVIO.Connectivity.SDK.Core.SDKController"/> clients in order to be notified of the results of the StartPurge command invocation.
    /// </summary>
    public interface IPurgeListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        /// <summary>
        /// Method that will be invoked for the listeners when the purge operation starts or when any progress has been made.
        /// The listener will be notified of the progress of the purge at <paramref name="status"/>.
        /// </summary>
        /// <param name="status">The status of the Purge operation.</param>
        void OnPurgeStatusChanged(SALTPurgeStatus status);
    }
}
