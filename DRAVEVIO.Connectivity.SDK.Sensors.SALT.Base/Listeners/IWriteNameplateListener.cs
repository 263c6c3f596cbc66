using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    /// <summary>
    /// Interface to be implemented by <see cref="DRAVEVIO.Connectivity.SDK.Core.SDKController"/> clients in order to be notified of the results of th WriteNameplate command invocation.
    /// </summary>
    public interface IWriteNameplateListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>, IFlowEventListener
    {
        /// <summary>
        /// Method that will be invoked for the listeners once the WriteNameplate operation succeeds.
        /// </summary>
        void OnWriteNameplateSuccess();
    }
}
