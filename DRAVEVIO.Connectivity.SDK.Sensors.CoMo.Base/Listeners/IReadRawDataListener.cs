/*
 * Same start, progress and end pattern, but the end delivers a parsed CoMoRawData, matching
 * ReadRawData's result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadRawDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnRawDataStart();

        void OnRawDataProgress(int current, int total);

        void OnRawDataEnd(CoMoRawData result);
    }
}
