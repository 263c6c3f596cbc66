/*
 * Reports a transfer in three stages: start, progress as current out of total, and end with the
 * collected bytes as a raw array.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadNBAccelerometerDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnReadNBAccelerometerDataStart();

        void OnReadNBAccelerometerDataProgress(int current, int total);

        void OnReadNBAccelerometerDataEnd(byte[] result);
    }
}
