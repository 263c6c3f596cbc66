/*
 * Runs a complete motor-sensor readout over one Bluetooth transporter by chaining sub-processors
 * and merging their outputs into one shared response object. ExecuteAsync stores the request, then
 * hands ProcessorFlow the firmware, battery, nameplate, time, self-test, trend, on-demand trend
 * and battery-matrix steps. Step parameters and conditions are given as lambdas rather than
 * values, so they can read what earlier steps, above all the firmware read, stored in the
 * response. Step hooks forward state and result events to registered listeners, and the class also
 * listens to the trend sub-processor to relay its start and progress. After the flow finishes, one
 * result event is dispatched, chosen by whether any trends were collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    internal class ReadMeasurementsProcessor : CoMoProcessor<CoMoMeasurementsRequest,
        CoMoMotorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Created once in the constructor and never reset in ExecuteAsync, so a second run on the
        /// same instance writes into and returns the same object.
        /// </summary>
        private readonly CoMoMotorMeasurementsResponse _result;
        /// <summary>
        /// Assigned at the start of ExecuteAsync; the step lambdas dereference it, so it must be
        /// set before the flow is invoked.
        /// </summary>
        private CoMoMeasurementsRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new CoMoMotorMeasurementsResponse();
        }

        protected override async Task<CoMoMotorMeasurementsResponse> ExecuteAsync(CoMoMeasurementsRequest request)
        {
            _request = request;

            // The steps are built here, but their lambdas read _request and _result later.
            // OnStepFail receives the step key, such as "ReadNameplate", together with the
            // exception.
            await ProcessorFlow.Create(ReadFirmware(), ReadBattery(), ReadNameplate(),
                WriteTime(), SelfTest(), ReadTrend(), ReadTrendOnDemand(), ReadBatteryMatrix())
                .InvokeAsync(OnStepFail);

            // Runs only after the flow completes, so listeners see the fully merged response.
            DispatchResult();

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            var readFirmwareProcessor = new ReadFirmwareProcessor(Transporter);
            // The stored firmware version is passed on by SelfTest, ReadTrend, ReadTrendOnDemand
            // and ReadBatteryMatrix.
            return ProcessorTask.New(readFirmwareProcessor, "ReadFirmware")
                .OnSuccess(result => _result.FirmwareVersion = result);
        }

        private ProcessorTask ReadBattery()
        {
            var readBatteryProcessor = new ReadBatteryProcessor(Transporter);
            // All errors are ignored. On success the voltage is both stored and pushed to
            // listeners straight away.
            return ProcessorTask.New(readBatteryProcessor, "ReadBattery")
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryVoltage = result;
                    Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                });
        }
        
        private ProcessorTask ReadNameplate()
        {
            var readNameplateProcessor = new ReadNameplateProcessor(Transporter);
            return ProcessorTask.New(readNameplateProcessor, "ReadNameplate")
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingNameplateEvent))
                .OnSuccess(result => _result.Nameplate = result);
        }
        
        private ProcessorTask WriteTime()
        {
            var writeTimeProcessor = new WriteTimeProcessor(Transporter);
            // Sends the request's CurrentUnixTimeMillis. This step has no OnBegin hook, so
            // listeners get no state event for it.
            return ProcessorTask.New(writeTimeProcessor, "WriteTime")
                .SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        private ProcessorTask SelfTest()
        {
            var readSelfTestProcessor = new ReadSelfTestProcessor(Transporter);
            // Runs only when IsSelfTestRequired is set. Its result is not stored in _result; it
            // only reaches listeners.
            return ProcessorTask.New(readSelfTestProcessor, "SelfTest")
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .SetParameter(() => new CoMoSelfTestRequest
                {
                    NewTest = _request.IsNewSelfTest,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingSelfTestEvent))
                .OnSuccess(result => Listeners.DispatchEvents(p => p.OnSelfTestComplete(result)));
        }
        
        private ProcessorTask ReadTrend()
        {
            var readTrendProcessor = new ReadTrendProcessor(Transporter);
            // Registering this processor is how the IReadTrendListener members below receive trend
            // start and progress notifications.
            readTrendProcessor.RegisterListener(this);
            // Only the TrendIsNotSelected error code is ignored here, unlike the blanket
            // IgnoreAllErrors on other steps.
            return ProcessorTask.New(readTrendProcessor, "ReadTrend")
                .SetParameter(() => new CoMoReadTrendRequest
                {
                    LastMeasurementTimestamp = _request.LastMeasurementUnixTimeSeconds,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.TrendIsNotSelected)
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendEvent))
                .OnSuccess(result =>
                {
                    _result.Trends = result;
                });
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            var readTrendOnDemandProcessor = new ReadTrendOnDemandProcessor(Transporter);
            // Runs only when on-demand measurement is requested and fewer than 720 trends are
            // held. For example, 300 stored trends lets it run, while 720 skips it; a null Trends
            // also lets it run.
            return ProcessorTask.New(readTrendOnDemandProcessor, "ReadTrendOnDemand")
                .ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null || _result.Trends.Count() < 720))
                .SetParameter(() => _result.FirmwareVersion)
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendOnDemandEvent))
                .IgnoreAllErrors()
                .OnSuccess(result =>
                {
                    if (_result.Trends == null)
                        _result.Trends = new List<CoMoMotorTrendData>();
                    
                    // Appends the single on-demand record after any existing trends. If no trends
                    // existed, the empty list above makes the sequence contain just this record.
                    _result.Trends = _result.Trends.Concat(new[] { result });
                    // Success reports true, while both the OnFail and OnError paths report false.
                    Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                })
                .OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                .OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)));
        }
        
        private ProcessorTask ReadBatteryMatrix()
        {
            var readBatteryMatrixProcessor = new ReadBatteryMatrixProcessor(Transporter);
            return ProcessorTask.New(readBatteryMatrixProcessor, "ReadBatteryMatrix")
                .SetParameter(() => _result.FirmwareVersion)
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryMatrixConfigurationEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryMatrixConfiguration = result;
                    Listeners.DispatchEvents(p => p.OnBatteryMatrixRead(result));
                });
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            Listeners.DispatchEvents(p =>
                p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));
        }

        void IReadTrendListener.OnTrendProgress(int current, int total)
        {
            Listeners.DispatchEvents(p =>
                p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendProgressEvent,
                    new CoMoTrendProgress
                    {
                        Current = current,
                        Total = total
                    }));
        }

        /// <summary>
        /// Left empty because the finished trends arrive through ReadTrend's OnSuccess hook
        /// instead.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends)
        {
        }

        void IDeviceCommandListener<CoMoError>.OnError(CoMoError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }
        
        private void DispatchState(FlowEventType eventType)
        {
            // State events carry no payload, so listeners receive null as the data.
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        private void DispatchResult()
        {
            // Uses OnResult when at least one trend exists, counting an on-demand record.
            // Otherwise it uses OnResultUpToDate, for example when TrendIsNotSelected was ignored
            // and the on-demand read was skipped.
            if (_result.Trends != null && _result.Trends.Any())
                Listeners.DispatchEvents(p => p.OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
        }
    }
}
