/*
 * Start, progress and end callbacks; like the accelerometer listener, it ends with an unparsed
 * byte array.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadSimultaneousDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnReadSimultaneousDataStart();

        void OnReadSimultaneousDataProgress(int current, int total);

        void OnReadSimultaneousDataEnd(byte[] result);
    }
}
