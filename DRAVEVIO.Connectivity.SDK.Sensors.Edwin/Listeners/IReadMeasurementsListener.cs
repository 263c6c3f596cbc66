/*
 * ReadMeasurements callbacks: flow events carry EdwinMeasurementResponse, alongside notices for
 * each trend with its count, for self-test results, and for on-demand trend completion with a
 * success flag.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadMeasurementsListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>, IFlowEventListener<EdwinMeasurementResponse>
    {
        void OnTrendProgress(EdwinTrend measurement, int count);
        void OnSelfTestComplete(EdwinSelfTestData data);
        void OnReadTrendOnDemandComplete(bool isSuccess);
    }
}
