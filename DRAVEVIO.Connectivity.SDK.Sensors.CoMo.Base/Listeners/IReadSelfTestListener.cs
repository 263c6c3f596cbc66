/*
 * Two callbacks: one when the self test is requested, another carrying the CoMoSelfTest result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadSelfTestListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnSelfTestComplete(CoMoSelfTest result);

        void OnSelfTestRequested();
    }
}
