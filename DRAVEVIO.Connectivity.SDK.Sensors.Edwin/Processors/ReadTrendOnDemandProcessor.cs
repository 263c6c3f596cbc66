/*
 * Takes an on-demand measurement by running three processor steps in order. It writes the current
 * Unix time to the device, then writes a time of zero and waits two seconds, then reads the trend
 * log limited to the last measurement. The read's success callback picks the newest entry, stores
 * it in _result and notifies listeners. ExecuteAsync returns that field once the flow finishes,
 * and each step reports its start to listeners as a flow event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadTrendOnDemandProcessor : EdwinProcessor<EdwinTrendCurrentRequest, EdwinTrend,
        IReadTrendOnDemandListener>
    {
        /// <summary>
        /// The time value written by the second step.
        /// </summary>
        private const long RtcZero = 0;

        private EdwinTrendCurrentRequest _request;
        private EdwinTrend _result;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<EdwinTrend> ExecuteAsync(EdwinTrendCurrentRequest request)
        {
            // Must be set before the flow is built, because ReadLastMeasurementData reads the
            // firmware version from it while creating its request.
            _request = request;

            var flow = ProcessorFlow.Create(
                WriteTime(),
                WriteTimeZero(),
                ReadLastMeasurementData()
            );

            await flow.InvokeAsync();

            return _result;
        }

        private ProcessorTask WriteTime()
        {
            // Each write step gets its own WriteTimeProcessor on the shared transporter.
            var writeTimeProcessor = new WriteTimeProcessor(Transporter);

            var processor = ProcessorTask
                .New(writeTimeProcessor, nameof(WriteTime))
                .SetParameter(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                .OnBegin(() => DispatchState(EdwinEvents.WriteTimeEvent));

            return processor;
        }

        private ProcessorTask WriteTimeZero()
        {
            var writeTimeProcessor = new WriteTimeProcessor(Transporter);

            // The two-second delay follows this write and comes before the trend read begins.
            var processor = ProcessorTask
                .New(writeTimeProcessor, nameof(WriteTimeZero))
                .SetParameter(() => RtcZero)
                .OnBegin(() => DispatchState(EdwinEvents.WriteTimeEvent))
                .DelayAfter(TimeSpan.FromSeconds(2));

            return processor;
        }

        private ProcessorTask ReadLastMeasurementData()
        {
            var readTrendProcessor = new ReadTrendProcessor(Transporter);

            var request = new EdwinTrendRequest
            {
                FirmwareVersion = _request.FirmwareVersion,
                ReadOnlyLastMeasurement = true
            };

            var processor = ProcessorTask
                .New(readTrendProcessor, nameof(ReadLastMeasurementData))
                .SetParameter(() => request)
                .OnBegin(() => DispatchState(EdwinEvents.ReadingTrendEvent))
                .OnSuccess(result =>
                {
                    // _result is assigned only here, so the value ExecuteAsync returns comes from
                    // this callback.
                    _result = GetLastTrend(result);

                    Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_result));
                });

            return processor;
        }

        private EdwinTrend GetLastTrend(System.Collections.Generic.List<EdwinTrend> edwinTrends)
        {
            // Find returns the first trend whose timestamp equals the maximum, so on ties the
            // earliest such entry in the list wins; for example, timestamps 5, 9, 9 select the
            // second item.
            return edwinTrends.Find(t => t.Timestamp == edwinTrends.Max(p => p.Timestamp));
        }

        private void DispatchState(FlowEventType eventType)
        {
            // Both write steps send the same WriteTimeEvent, so listeners cannot tell them apart
            // by event type.
            Listeners.DispatchEvents(p => p.OnEvent(eventType));
        }
    }
}
