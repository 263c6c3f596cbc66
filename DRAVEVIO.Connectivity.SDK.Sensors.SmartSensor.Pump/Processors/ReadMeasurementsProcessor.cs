/*
 * Reads a pump sensor over Bluetooth by running a fixed sequence of sub-processors, one per step,
 * and gathering their results into a single PumpSensorMeasurementsResponse. ExecuteAsync stores
 * the request, builds the steps in order and runs them as one flow, reporting each failed step to
 * listeners through OnStepFail. Steps share state through _request and _result: later steps build
 * their parameters and conditions from values that earlier steps wrote, so the order of the steps
 * matters. While trends are read, this processor also listens to the trend sub-processor and
 * passes its start and progress on to its own listeners as events. When the flow ends, listeners
 * get either OnResult or OnResultUpToDate, depending on whether any trends were collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    /// <summary>
    /// ReadMeasurementsProcessor processor
    /// </summary>
    internal class ReadMeasurementsProcessor : SmartSensorProcessor<PumpSensorMeasurementsRequest,
        PumpSensorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Created once in the constructor and filled in step by step as each task succeeds;
        /// ExecuteAsync returns this same object.
        /// </summary>
        private readonly PumpSensorMeasurementsResponse _result;

        /// <summary>
        /// Set at the start of ExecuteAsync so that the step lambdas, which run later inside the
        /// flow, can read the caller's options.
        /// </summary>
        private PumpSensorMeasurementsRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new PumpSensorMeasurementsResponse();
        }

        protected override async Task<PumpSensorMeasurementsResponse> ExecuteAsync(PumpSensorMeasurementsRequest request)
        {
            _request = request;

            // Firmware must come first because the nameplate, restore, trend and on-demand steps
            // all copy _result.FirmwareVersion into their requests, and RestoreNameplate checks
            // the nameplate that ReadNameplate stored.
            var flow = ProcessorFlow.Create(
                ReadFirmware(),
                ReadBattery(),
                ReadNameplate(),
                RestoreNameplate(),
                WriteTime(),
                SelfTest(),
                ReadCumulative(),
                ReadTrend(),
                ReadTrendOnDemand()
            );

            // OnStepFail receives the key of the failing step, such as "ReadNameplate", together
            // with its exception, and forwards both to the listeners.
            await flow.InvokeAsync(OnStepFail);

            // Runs after the whole flow, so the choice between OnResult and OnResultUpToDate sees
            // every trend, including one added by the on-demand step.
            DispatchResult();

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            var processor = new ReadFirmwareProcessor(Transporter);

            return ProcessorTask
                .New<object, string, IReadFirmwareListener, CommandError>(processor, "ReadFirmware")
                .OnSuccess(result => _result.FirmwareVersion = result);
        }

        private ProcessorTask ReadBattery()
        {
            var processor = new ReadBatteryProcessor(Transporter);

            // Battery errors are ignored, so a failed battery read leaves BatteryVoltage unset
            // while the later steps still run.
            return ProcessorTask
                .New<object, float, IReadBatteryListener, CommandError>(processor, "ReadBattery")
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.ReadingBatteryEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryVoltage = result;

                    Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                });
        }

        private ProcessorTask ReadNameplate()
        {
            var processor = new ReadNameplateProcessor(Transporter);

            return ProcessorTask
                .New<PumpSensorNameplateReadRequest, PumpSensorNameplate, IReadNameplateListener, CommandError>(
                    processor, "ReadNameplate")
                .SetParameter(() => new PumpSensorNameplateReadRequest
                {
                    FirmwareVersion = _result.FirmwareVersion
                })
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.ReadingNameplateEvent))
                .OnSuccess(result => _result.Nameplate = result);
        }

        private ProcessorTask RestoreNameplate()
        {
            var processor = new WriteNameplateProcessor(Transporter);

            return ProcessorTask
                .New<PumpSensorNameplateWriteRequest, bool, IWriteNameplateListener, CommandError>(
                    processor, "RestoreNameplate")
                .ExecuteIf(() => _result.Nameplate.NoNameplateSet && _request.NameplateToBeRestored != null)
                .SetParameter(() => new PumpSensorNameplateWriteRequest
                {
                    NameplateModel = _request.NameplateToBeRestored,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .OnSuccess(result => _result.Nameplate = _request.NameplateToBeRestored);
        }

        private ProcessorTask WriteTime()
        {
            var processor = new WriteTimeProcessor(Transporter);

            return ProcessorTask
                .New<long, bool, IWriteTimeListener, CommandError>(processor, "WriteTime")
                .SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        private ProcessorTask SelfTest()
        {
            var processor = new SelfTestProcessor(Transporter);

            return ProcessorTask
                .New<SmartSensorSelfTestRequest, SmartSensorSelfTest, ISelfTestListener, CommandError>(
                    processor, "SelfTest")
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .SetParameter(() => new SmartSensorSelfTestRequest
                {
                    NewTest = _request.IsNewSelfTest
                })
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.SelfTestEvent))
                .OnSuccess(result =>
                    Listeners.DispatchEvents(p => p.OnSelfTestComplete(result)));
        }

        private ProcessorTask ReadCumulative()
        {
            var processor = new ReadCumulativeProcessor(Transporter);

            return ProcessorTask
                .New<object, PumpSensorCumulative, IReadCumulativeListener, CommandError>(processor, "ReadCumulative")
                .OnSuccess(result => _result.Cumulative = result);
        }

        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);
            // Registering this processor routes the trend sub-processor's callbacks to the
            // explicit IReadTrendListener methods below.
            processor.RegisterListener(this);

            return ProcessorTask
                .New<PumpSensorTrendRequest, List<PumpSensorTrend>, IReadTrendListener, CommandError>(
                    processor, "ReadTrend")
                .SetParameter(() => new PumpSensorTrendRequest
                {
                    Timestamp = _request.LastMeasurementUnixTimeSeconds,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreError(error => error.Code == 308)
                .OnSuccess(result => _result.Trends = result);
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            var processor = new ReadTrendOnDemandProcessor(Transporter);

            return ProcessorTask
                .New<PumpSensorTrendOnDemandRequest, PumpSensorTrend, IReadTrendOnDemandListener, CommandError>(
                    processor, "ReadTrendOnDemand")
                .ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null || _result.Trends.Count() < 720))
                .SetParameter(() => new PumpSensorTrendOnDemandRequest
                {
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.ReadingTrendOnDemandEvent))
                .OnSuccess(result =>
                {
                    // Trends is null when ReadTrend did not succeed, so an empty list gives Concat
                    // a source.
                    if (_result.Trends == null)
                        _result.Trends = new List<PumpSensorTrend>();

                    // Appends the single on-demand trend after the trends already read, so 700
                    // read trends become 701.
                    _result.Trends = _result.Trends.Concat(new[] { result });

                    Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                })
                .OnError((e) => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                .OnFail((e) => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)));
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p =>
                p.OnStepFail(stepKey, exception)
            );
        }

        /// <summary>
        /// Passes the expected trend count on as the payload of a ReadingTrendStartEvent.
        /// </summary>
        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            Listeners.DispatchEvents(p =>
                p.OnEvent(PumpSensorReadMeasurementEvents.ReadingTrendStartEvent, expectedCount)
            );
        }

        /// <summary>
        /// Wraps each trend with its position, for example 3 of 720, into a PumpSensorTrendProgress
        /// event.
        /// </summary>
        void IReadTrendListener.OnTrendProgress(PumpSensorTrend trend, int current, int total)
        {
            Listeners.DispatchEvents(p =>
                p.OnEvent(PumpSensorReadMeasurementEvents.ReadingTrendProgressEvent, new PumpSensorTrendProgress
                {
                    Trend = trend,
                    Current = current,
                    Total = total
                })
            );
        }

        /// <summary>
        /// The trend list reaches _result through the ReadTrend task's OnSuccess instead.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(IEnumerable<PumpSensorTrend> trends)
        {
        }

        void IDeviceCommandListener<CommandError>.OnError(CommandError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        /// <summary>
        /// State events carry no payload, so null is passed as the event data.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        private void DispatchResult()
        {
            // Example: null or zero trends lead to OnResultUpToDate, and one or more trends lead
            // to OnResult; both pass the full response.
            if (_result.Trends?.Any() == true)
                Listeners.DispatchEvents(p => p.OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
        }

        protected override byte CommandType { get; }
    }
}
