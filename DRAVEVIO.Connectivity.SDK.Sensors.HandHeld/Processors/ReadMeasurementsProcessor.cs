/*
 * Runs a whole hand-held measurement as one ordered flow of sensor sub-processors that share a
 * single Bluetooth transporter. ExecuteAsync stores the request and builds the flow: optional
 * setup steps, a button press, then a polling loop. The loop presses the button on demand and
 * polls state, temperature and battery at throttled intervals, passing each reading to listeners
 * until the sensor reports ResultsReady. After the loop it triggers result processing, reads the
 * trend into _result, then adds raw data to that same object. The fields carry state between the
 * loop's task lambdas across iterations.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Threading.Tasks;
    using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
    using DRAVEVIO.Connectivity.SDK.Core.Extensions;
    using DRAVEVIO.Connectivity.SDK.Core.Processor;
    using DRAVEVIO.Connectivity.SDK.Core.Utils;
    using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
    using Constants;
    using Listeners;
    using Models;
    using Processors.Base;

    internal class ReadMeasurementsProcessor : HandHeldProcessor<HandHeldMeasurementRequest, HandHeldMeasurement, IReadMeasurementsListener>
    {
        private HandHeldSensorState _currentState;
        private DateTime _lastStateTimestamp;
        private DateTime _lastBatteryReadTimestamp;
        private HandHeldMeasurementRequest _request;
        private HandHeldMeasurement _result;
        private bool _isCanceled;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            transporter.KeepListening = true;
        }

        protected override async Task<HandHeldMeasurement> ExecuteAsync(HandHeldMeasurementRequest request)
        {
            // Stored in a field because the ExecuteIf, OnBegin and SetParameter lambdas read it
            // when the flow runs, not when they are built, and GoNextState changes
            // IsNextStateRequested on this object.
            _request = request;

            // Tasks run in the listed order, and the LoopTask repeats its four tasks while
            // IfShowOffFlowNotCompleted returns true.
            ProcessorFlow flow = ProcessorFlow.Create(
                SkipReadingRfidTag(),
                EnableContinuousTemperatureMeasurement(),
                SkipIdleState(),
                LoopTask.New(
                    GoNextState(),
                    GetSensorState(),
                    GetContinuousTemperature(),
                    GetBatteryPercentage())
                .While(IfShowOffFlowNotCompleted),
                ProcessResult(),
                ReadTrend(),
                ReadRawData());

            await flow.InvokeAsync();

            // ReadTrend assigns _result on success, and ReadRawData then adds the raw data to it.
            return _result;
        }

        protected override Task CancelAsync()
        {
            // The flag is only checked when the loop condition is next evaluated, which then
            // raises a TaskCanceledException through ThrowFailEvents.
            _isCanceled = true;
            return base.CancelAsync();
        }

        private ProcessorTask SkipReadingRfidTag()
        {
            var processor = new SkipRFIDTagProcessor(Transporter);
            // Runs only for AdHoc requests.
            return ProcessorTask
                .New(processor, nameof(SkipReadingRfidTag))
                .ExecuteIf(() => _request.Type == HandHeldMeasurementRequestType.AdHoc);
        }

        private ProcessorTask EnableContinuousTemperatureMeasurement()
        {
            var processor = new EnableContinuousTemperatureProcessor(Transporter);
            return ProcessorTask
                .New(processor, nameof(EnableContinuousTemperatureMeasurement))
                .ExecuteIf(() => _request.EnableContinuousTemperatureMeasurement);
        }

        private ProcessorTask SkipIdleState()
        {
            var processor = new PressButtonProcessor(Transporter);
            return ProcessorTask
                .New(processor, nameof(SkipIdleState));
        }

        private bool IfShowOffFlowNotCompleted()
        {
            if (_isCanceled)
            {
                base.ThrowFailEvents(new TaskCanceledException());
            }

            // The loop keeps going while no state has been read yet or the state is not
            // ResultsReady. On the first pass _currentState is null, so it returns true.
            return _currentState == null || _currentState.State != ShowOffState.ResultsReady;
        }

        private ProcessorTask GoNextState()
        {
            var processor = new PressButtonProcessor(Transporter);
            // This is a one-shot press. OnBegin clears the flag, so each time a caller sets
            // IsNextStateRequested on the shared request it causes one press. Errors are ignored
            // so that a failed press does not end polling.
            return ProcessorTask
                .New(processor, nameof(GoNextState))
                .ExecuteIf(() => _request.IsNextStateRequested)
                .OnBegin(() => _request.IsNextStateRequested = false)
                .IgnoreAllErrors()
                .DelayAfter(TimeSpan.FromMilliseconds(50));
        }

        private ProcessorTask GetSensorState()
        {
            var processor = new GetSensorStateProcessor(Transporter);
            // _lastStateTimestamp starts as DateTime.MinValue, so the first pass reads the state.
            // After that it reads at most once per 250 ms. The timestamp is only updated on
            // success, so a failed read is retried on the next iteration.
            return ProcessorTask
                .New(processor, nameof(GetSensorState))
                .ExecuteIf(() => DateTime.UtcNow - _lastStateTimestamp >= TimeSpan.FromMilliseconds(250))
                .IgnoreAllErrors()
                .OnSuccess(state =>
                {
                    _currentState = state;
                    _lastStateTimestamp = DateTime.UtcNow;

                    Listeners.DispatchEvents(p => p.OnStateRead(state));
                })
                .DelayAfter(TimeSpan.FromMilliseconds(50));
        }

        private ProcessorTask GetContinuousTemperature()
        {
            var processor = new GetObjectTemperatureProcessor(Transporter);
            // Temperature is polled only in the two measurement states, or in
            // ContinuousTemperature when the request enabled continuous measurement. A null state
            // skips the read.
            return ProcessorTask
                .New(processor, nameof(GetContinuousTemperature))
                .ExecuteIf(() => _currentState != null &&
                                 (_currentState.State == ShowOffState.NDETemperatureMeasurement ||
                                  _currentState.State == ShowOffState.DETemperatureMeasurement ||
                                  (_request.EnableContinuousTemperatureMeasurement &&
                                    _currentState.State == ShowOffState.ContinuousTemperature)))
                .IgnoreAllErrors()
                .OnSuccess(r => Listeners.DispatchEvents(p => p.OnTemperatureRead(r)))
                .DelayAfter(TimeSpan.FromMilliseconds(50));
        }

        private ProcessorTask GetBatteryPercentage()
        {
            var processor = new ReadVariableProcessor(Transporter);
            // Built once and returned by SetParameter on every iteration.
            var request = new HandHeldReadVariableRequest
            {
                Module = ModuleType.Module0,
                Variable = VariableType.CumulativeBattery
            };

            // Same throttling pattern as GetSensorState, with a 3000 ms interval. The MinValue
            // default makes the first iteration read, and the returned hex string is converted to
            // a byte before it is dispatched.
            return ProcessorTask
                .New(processor, nameof(GetBatteryPercentage))
                .ExecuteIf(() => DateTime.UtcNow - _lastBatteryReadTimestamp >= TimeSpan.FromMilliseconds(3000))
                .SetParameter(() => request)
                .IgnoreAllErrors()
                .OnSuccess(value =>
                {
                    _lastBatteryReadTimestamp = DateTime.UtcNow;
                    Listeners.DispatchEvents(p => p.OnBatteryPercentageRead(value.HexStringToByte()));
                })
                .DelayAfter(TimeSpan.FromMilliseconds(50));
        }

        private ProcessorTask ProcessResult()
        {
            // Has no condition, so it runs once, right after the loop ends.
            var processor = new TriggerProcessResultProcessor(Transporter);
            return ProcessorTask
                .New(processor, nameof(ProcessResult));
        }

        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);
            return ProcessorTask
                .New(processor, nameof(ReadTrend))
                .OnSuccess(r => _result = r);
        }

        private ProcessorTask ReadRawData()
        {
            var processor = new ReadRawDataProcessor(Transporter);
            return ProcessorTask
                .New(processor, nameof(ReadRawData))
                .SetParameter(() => new HandHeldRawDataSetRequest
                {
                    RawDataTypes = new List<HandHeldRawDataRequest>
                    {
                        new HandHeldRawDataRequest(HandHeldRawDataType.HighendAccelerometerM1),
                        new HandHeldRawDataRequest(HandHeldRawDataType.HighendAccelerometerM2),
                        new HandHeldRawDataRequest(HandHeldRawDataType.MagnetometerM1M2)
                    }
                })
                .OnSuccess(r =>
                {
                    // This depends on ReadTrend having set _result earlier in the flow. Listeners
                    // get the finished measurement only here, after the raw data is attached.
                    _result.RawData = r;
                    Listeners.DispatchEvents(p => p.OnMeasurementRead(_result));
                });
        }
    }
}
