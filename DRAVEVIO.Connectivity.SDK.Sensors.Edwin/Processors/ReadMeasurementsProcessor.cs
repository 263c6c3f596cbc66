/*
 * Runs an Edwin measurement read as a chain of sub-processor steps: read the firmware, write the
 * clock, optionally self-test, optionally trigger an on-demand trend, then read the trends. The
 * steps are handed to a ProcessorFlow in that order and share state through two fields. One is the
 * caller's request, which the firmware step writes its version into and later steps read through
 * lambdas. The other is a single response object that the steps fill in. The processor also
 * registers itself as a trend listener so per-trend progress reaches its own listeners, and step
 * failures are forwarded as OnStepFail.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadMeasurementsProcessor : EdwinProcessor<EdwinMeasurementRequest, EdwinMeasurementResponse, IReadMeasurementsListener>,
        IReadTrendListener
    {
        /// <summary>
        /// Created once in the constructor and returned from every ExecuteAsync call, so a second
        /// run on the same instance overwrites the fields of the object returned earlier.
        /// </summary>
        private readonly EdwinMeasurementResponse _result;
        private EdwinMeasurementRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new EdwinMeasurementResponse();
        }

        protected override async Task<EdwinMeasurementResponse> ExecuteAsync(EdwinMeasurementRequest request)
        {
            // Stored before the flow is built because the step lambdas below read _request when
            // they are invoked, not when they are created.
            _request = request;

            var flow = ProcessorFlow.Create(ReadFirmware(),
                                            WriteTime(),
                                            SelfTest(),
                                            ReadTrendOnDemand(),
                                            ReadTrend());

            await flow.InvokeAsync(OnStepFail);

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            var processor = new ReadFirmwareRevisionProcessor(Transporter);

            return ProcessorTask.New<object, string, IReadFirmwareRevisionListener, EdwinError>(processor, "ReadFirmware")
                                .OnBegin(() => DispatchState(EdwinEvents.ReadingFirmwareEvent))
                                .OnSuccess(result =>
                                {
                                    // Written back into the request so the self-test step, whose
                                    // parameter lambda reads _request.FirmwareVersion, receives
                                    // the version read here.
                                    _request.FirmwareVersion = result;
                                    _result.FirmwareVersion = result;
                                })
                                .OnError(error => ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead)));
        }

        private ProcessorTask WriteTime()
        {
            var processor = new WriteTimeProcessor(Transporter);

            return ProcessorTask.New<long, bool, IWriteTimeListener, EdwinError>(processor, "WriteTime")
                                .SetParameter(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                                .OnBegin(() => DispatchState(EdwinEvents.WriteTimeEvent));
        }

        private ProcessorTask SelfTest()
        {
            var processor = new ReadSelfTestProcessor(Transporter);
            return ProcessorTask.New<string, EdwinSelfTestData, IReadSelfTestListener, EdwinError>(processor, "SelfTest")
                                .ExecuteIf(() => _request.IsSelfTestRequired)
                                .SetParameter(() => _request.FirmwareVersion)
                                .IgnoreAllErrors()
                                .OnBegin(() => DispatchState(EdwinEvents.SelfTestEvent))
                                .OnSuccess(result =>
                                {
                                    _result.SelfTest = result;
                                    Listeners.DispatchEvents(p => p.OnSelfTestComplete(result));
                                });
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            var processor = new WriteTimeProcessor(Transporter);
            // Reuses the time-write processor but sends 0 instead of a timestamp. Listeners get
            // OnReadTrendOnDemandComplete(true) on success and false on either error or failure,
            // and the step waits two seconds afterwards.
            return ProcessorTask.New<long, bool, IWriteTimeListener, EdwinError>(processor, "ReadTrendOnDemand")
                                .ExecuteIf(() => _request.MeasurementOnDemand)
                                .SetParameter(() => 0L)
                                .IgnoreAllErrors()
                                .OnSuccess(r => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true)))
                                .OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                                .OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                                .DelayAfter(TimeSpan.FromSeconds(2));
        }

        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);

            // Registered so that the trend processor's progress callbacks reach the explicit
            // IReadTrendListener methods below, which relay them to this processor's listeners.
            processor.RegisterListener(this);

            return ProcessorTask.New<EdwinTrendRequest, List<EdwinTrend>, IReadTrendListener, EdwinError>(processor, "ReadTrend")
                                .SetParameter(() => _request)
                                .OnBegin(() => DispatchState(EdwinEvents.ReadingTrendEvent))
                                .OnSuccess(result =>
                                {
                                    _result.TrendList = result;
                                    // OnResult carries the whole accumulated response, including
                                    // the firmware version and self-test data if those earlier
                                    // steps succeeded.
                                    Listeners.DispatchEvents(p => p.OnResult(_result));
                                });
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        #region IReadTrendListener

        void IReadTrendListener.OnTrendProgress(EdwinTrend trend, int count)
        {
            Listeners.DispatchEvents(p => p.OnTrendProgress(trend, count));
        }

        /// <summary>
        /// Left empty; the finished trend list is taken from the ReadTrend task's success callback
        /// instead.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(List<EdwinTrend> trends)
        {
        }

        #endregion

        #region IDeviceCommandListener

        void IDeviceCommandListener<EdwinError>.OnError(EdwinError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        #endregion

        #region Private Methods

        private void DispatchState(FlowEventType eventType)
        {
            // State events carry no payload, so the second argument is always null.
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        #endregion
    }
}
