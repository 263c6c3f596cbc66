/*
 * Success callback for WriteConfig, which takes a CoMoTagConfig.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IWriteConfigListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnConfigWrite();
    }
}
