/*
 * Listener contract for the Star time write; errors are typed as SALTError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Listeners
{
    /// <summary>
    ///     Interface for SALT write time listener.
    /// </summary>
    public interface IWriteTimeListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        /// <summary>
        /// Dispatched only after the write flow completes without throwing.
        /// </summary>
        void OnWriteTimeSuccess();
    }
}
