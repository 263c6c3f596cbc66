using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    /// <summary>
    /// Interface to be implemented by <see cref="DRAVEVIO.Connectivity.SDK.Core.SDKController"/> clients in order to be notified of the results of the AuthenticateReset command invocation.
    /// </summary>
    public interface IAuthenticateResetListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        /// <summary>
        /// Method that will be invoked for the listeners once the AuthenticateReset operation succeeds.
        /// </summary>
        void OnAuthenticateResetSuccess();
    }
}
