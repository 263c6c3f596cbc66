/*
 * Reads a full measurement set from a smart sensor over Bluetooth by chaining single-purpose
 * processors into one ordered flow: firmware, battery, nameplate (restored if blank), time sync,
 * optional self-test and speed write, cumulative data, trend history and an optional on-demand
 * trend. Each step is a ProcessorTask whose conditions and parameters read the stored request and
 * the shared response object, so later steps see what earlier steps wrote. The class also
 * registers itself on its trend processors and forwards their progress to its own listeners as
 * generic events. After the flow completes, the response is reported as new data or as up to date,
 * depending on whether any trends were collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    /// <summary>
    /// Implements IReadTrendListener so it can register itself on the ReadTrendProcessor instances
    /// it creates and relay their progress.
    /// </summary>
    internal class ReadMeasurementsProcessor : SmartSensorProcessor<SmartSensorMeasurementsRequest,
        SmartSensorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Created once per instance and filled in by the step callbacks; the same object is
        /// returned and dispatched at the end of ExecuteAsync.
        /// </summary>
        private readonly SmartSensorMeasurementsResponse _result;
        /// <summary>
        /// The step lambdas run only when the flow reaches each step, so they need the request from
        /// a field rather than from a captured parameter.
        /// </summary>
        private SmartSensorMeasurementsRequest _request; // required for flow steps execution

        public ReadMeasurementsProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            _result = new SmartSensorMeasurementsResponse();
        }

        protected override async Task<SmartSensorMeasurementsResponse> ExecuteAsync(SmartSensorMeasurementsRequest request)
        {
            _request = request;

            // Step order matters: SelfTest and the trend steps use the firmware version and
            // nameplate read earlier, ReadTrendWithoutTimestamp checks the error left by
            // ReadTrend, and ReadTrendOnDemand checks how many trends were already gathered.
            var flow = ProcessorFlow.Create(ReadFirmware(),
                ReadBattery(),
                ReadNameplate(),
                RestoreNameplate(),
                WriteTime(),
                SelfTest(),
                WriteSpeedMagRms(),
                ReadCumulative(),
                ReadTrend(),
                ReadTrendWithoutTimestamp(),
                ReadTrendOnDemand());

            // OnStepFail receives the failing step's key and exception and passes both on to the
            // listeners.
            await flow.InvokeAsync(OnStepFail);

            DispatchResult();

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            var firmwareProcessor = new ReadFirmwareProcessor(Transporter);

            // Unlike the battery and self-test steps, no error filter is set here; the firmware
            // version it stores feeds the self-test and trend requests.
            return ProcessorTask.New<object, string, IReadFirmwareListener, CommandError>(firmwareProcessor, "ReadFirmware")
                .OnSuccess(result => _result.FirmwareVersion = result);
        }

        private ProcessorTask ReadBattery()
        {
            var batteryProcessor = new ReadBatteryProcessor(Transporter);

            // Battery voltage is optional data, so every error from this step is marked as
            // ignored.
            return ProcessorTask.New<object, float, IReadBatteryListener, CommandError>(batteryProcessor, "ReadBattery")
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.ReadingBatteryEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryVoltage = result;
                    Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                });
        }

        private ProcessorTask ReadNameplate()
        {
            var nameplateProcessor = new ReadNameplateProcessor(Transporter);

            return ProcessorTask
                .New<object, SmartSensorNameplate, IReadNameplateListener, CommandError>(nameplateProcessor, "ReadNameplate")
                .OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.ReadingNameplateEvent))
                .OnSuccess(result => _result.Nameplate = result);
        }

        private ProcessorTask RestoreNameplate()
        {
            var nameplateProcessor = new WriteNameplateProcessor(Transporter);

            return ProcessorTask.New<SmartSensorNameplate, bool, IWriteNameplateListener, CommandError>(
                    nameplateProcessor, "RestoreNameplate")
                .ExecuteIf(() => _result.Nameplate.NoNameplateSet && _request.NameplateToBeRestored != null)
                .SetParameter(() => _request.NameplateToBeRestored)
                .OnSuccess(result => _result.Nameplate = _request.NameplateToBeRestored);
        }

        private ProcessorTask WriteTime()
        {
            var timeProcessor = new WriteTimeProcessor(Transporter);

            // Writes the caller's current time, in Unix milliseconds, to the sensor before any
            // data is read.
            return ProcessorTask.New<long, bool, IWriteTimeListener, CommandError>(timeProcessor, "WriteTime")
                .SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        private ProcessorTask SelfTest()
        {
            var selfTestProcessor = new SelfTestProcessor(Transporter);

            // The self-test request is built lazily so it carries the firmware version read by the
            // first step.
            return ProcessorTask.New<SmartSensorSelfTestRequest, SmartSensorSelfTest, ISelfTestListener, CommandError>(
                    selfTestProcessor, "SelfTest")
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .SetParameter(() => new SmartSensorSelfTestRequest
                {
                    NewTest = _request.IsNewSelfTest,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.SelfTestEvent))
                .OnSuccess(result =>
                    Listeners.DispatchEvents(p => p.OnSelfTestComplete(result)));
        }

        private ProcessorTask WriteSpeedMagRms()
        {
            var speedMagRmsProcessor = new WriteSpeedMagRMSProcessor(Transporter);

            return ProcessorTask.New<SmartSensorSpeedMagRMS, bool, IWriteSpeedMagRMSListener, CommandError>(
                    speedMagRmsProcessor, "WriteSpeedMagRms")
                .ExecuteIf(() => _request.SpeedMagRMSToBeWritten != null)
                .IgnoreAllErrors()
                .SetParameter(() => _request.SpeedMagRMSToBeWritten)
                .OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.WriteSpeedMagRMS))
                .OnSuccess(result =>
                    Listeners.DispatchEvents(p => p.OnSpeedMagRMSWriteComplete(result)));
        }

        private ProcessorTask ReadCumulative()
        {
            var cumulativeProcessor = new ReadCumulativeProcessor(Transporter);

            return ProcessorTask
                .New<object, SmartSensorCumulative, IReadCumulativeListener, CommandError>(cumulativeProcessor, "ReadCumulative")
                .OnSuccess(result => _result.Cumulative = result);
        }

        private ProcessorTask ReadTrend()
        {
            var trendProcessor = new ReadTrendProcessor(Transporter);
            // Registering this class routes the processor's trend start and progress callbacks to
            // the explicit IReadTrendListener methods below.
            trendProcessor.RegisterListener(this);

            return ProcessorTask.New<SmartSensorTrendRequest, List<SmartSensorTrend>, IReadTrendListener, CommandError>(
                    trendProcessor, "ReadTrend")
                .SetParameter(() => new SmartSensorTrendRequest
                {
                    Timestamp = _request.LastMeasurementUnixTimeSeconds,
                    Nameplate = _result.Nameplate,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreError(error => error.Code == 308 ||
                                      error.Code == 311)
                .OnSuccess(result => _result.Trends = result)
                .OnError(error => _readTrendError = error);
        }

        /// <summary>
        /// Stays null unless ReadTrend reports an error; it is read only by
        /// ReadTrendWithoutTimestamp.
        /// </summary>
        private CommandError _readTrendError;

        private ProcessorTask ReadTrendWithoutTimestamp()
        {
            var trendProcessor = new ReadTrendProcessor(Transporter);
            trendProcessor.RegisterListener(this);

            return ProcessorTask.New<SmartSensorTrendRequest, List<SmartSensorTrend>, IReadTrendListener, CommandError>(
                    trendProcessor, "ReadTrendWithoutTimestamp")
                .ExecuteIf(() => _readTrendError?.Code == 311)
                .SetParameter(() => new SmartSensorTrendRequest
                {
                    Timestamp = 0,
                    Nameplate = _result.Nameplate,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreError(error => error.Code == 308)
                .OnSuccess(result =>
                {
                    // Keeps only trends strictly newer than the last measurement: with a last time
                    // of 1000 and trends at 990, 1000 and 1010, only 1010 remains. The filter is
                    // deferred and runs when enumerated.
                    var trends = result.Where(p => p.TimestampSeconds > _request.LastMeasurementUnixTimeSeconds);

                    // If nothing is newer, the trends set earlier are left as they are, possibly
                    // null.
                    if (trends.Any()) _result.Trends = trends;
                });
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            var trendProcessor = new ReadTrendOnDemandProcessor(Transporter);

            return ProcessorTask
                .New<SmartSensorTrendOnDemandRequest, SmartSensorTrend, IReadTrendOnDemandListener, CommandError>(
                    trendProcessor, "ReadTrendOnDemand")
                .ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null ||
                                                                  _result.Trends.Count() <
                                                                  720))
                .SetParameter(() => new SmartSensorTrendOnDemandRequest
                {
                    Nameplate = _result.Nameplate,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.ReadingTrendOnDemandEvent))
                .OnSuccess(result =>
                {
                    // Concat cannot take a null source, so an empty list is put in first.
                    if (_result.Trends == null)
                        _result.Trends = new List<SmartSensorTrend>();

                    // Appends the single on-demand trend lazily, so 3 existing trends become 4
                    // when enumerated.
                    _result.Trends = _result.Trends.Concat(new[] {result});

                    Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                })
                .OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                .OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)));
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Getter-only auto-property that is not assigned anywhere in this class, so it returns 0.
        /// </summary>
        protected override byte CommandType { get; }

        /// <summary>
        /// Trend start is re-sent as a generic event whose payload is the expected trend count.
        /// </summary>
        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            Listeners.DispatchEvents(p => p.OnEvent(SmartSensorReadMeasurementEvents.ReadingTrendStartEvent,
                expectedCount));
        }

        void IReadTrendListener.OnTrendProgress(SmartSensorTrend trend, int current, int total)
        {
            // Each progress callback is wrapped in a SmartSensorTrendProgress so listeners get the
            // trend together with its position and the total.
            Listeners.DispatchEvents(p => p.OnEvent(
                SmartSensorReadMeasurementEvents.ReadingTrendProgressEvent,
                new SmartSensorTrendProgress
                {
                    Trend = trend,
                    Current = current,
                    Total = total
                }));
        }

        /// <summary>
        /// Left empty: the trend list, errors and failures reach this class through the
        /// ProcessorTask callbacks set up in ReadTrend and ReadTrendWithoutTimestamp.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(IEnumerable<SmartSensorTrend> trends)
        {
        }

        void IDeviceCommandListener<CommandError>.OnError(CommandError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        /// <summary>
        /// Sends a state-change event with no payload, used by the OnBegin hooks of the steps.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        private void DispatchResult()
        {
            // Any() == true also treats null trends as none; at least one trend gives OnResult,
            // otherwise OnResultUpToDate, both with the same response object.
            if (_result.Trends?.Any() == true)
                Listeners.DispatchEvents(p => p.OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
        }
    }
}
