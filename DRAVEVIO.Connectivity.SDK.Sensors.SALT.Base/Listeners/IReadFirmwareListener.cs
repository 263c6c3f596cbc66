using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    /// <summary>
    /// Interface to be implemented by <see cref="DRAVEVIO.Connectivity.SDK.Core.SDKController"/> clients in order to be notified of the results of the Read Firmware command invocation.
    /// </summary>
    public interface IReadFirmwareListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        /// <summary>
        /// Method that will be invoked for the listeners once the Read Firmware operation succeeds.
        /// </summary>
        /// <param name="firmwareVersion">The current firmware version.</param>
        void OnFirmwareRead(string firmwareVersion);
    }
}
