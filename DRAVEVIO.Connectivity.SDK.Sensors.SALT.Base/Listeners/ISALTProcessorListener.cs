/*
 * Base for all SALT command listeners, adding a callback that reports a blocked PIN's block time.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface ISALTProcessorListener : IDeviceCommandListener<SALTError>
    {
        void OnPinBlocked(ushort blockTime);
    }
}
