using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    /// <summary>
    /// Interface to be implemented by <see cref="DRAVEVIO.Connectivity.SDK.Core.SDKController"/> clients in order to be notified of the results of the Read Measurements command invocation.
    /// </summary>
    public interface IReadMeasurementsListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>, IFlowEventListener, IReadFirmwareListener, IReadSelfTestListener
    {
        /// <summary>
        /// Method that will be invoked for the listeners once the Read Measurements operation succeeds.
        /// </summary>
        /// <param name="measurement">The current measurements.</param>
        void OnMeasurementsRead(SALTMeasurementsResponse measurement);
    }
}
