using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Models.Base;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors
{
    /// <summary>
    /// Class ReadMeasurementsProcessor.
    /// Implements the <see cref="SmartSensorProcessor{GenericMachineMeasurementsRequest, GenericMachineMeasurementsResponse, IReadMeasurementsListener}" />
    /// Implements the <see cref="IReadTrendListener" />
    /// Implements the <see cref="IGenericMachineProcessorListener" />
    /// </summary>
    /// <seealso cref="SmartSensorProcessor{GenericMachineMeasurementsRequest, GenericMachineMeasurementsResponse, IReadMeasurementsListener}" />
    /// <seealso cref="IReadTrendListener" />
    /// <seealso cref="IGenericMachineProcessorListener" />
    internal class ReadMeasurementsProcessor : SmartSensorProcessor<GenericMachineMeasurementsRequest, GenericMachineMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// One response instance lives as long as the processor, so a second ExecuteAsync on the
        /// same instance starts from the previous run's values, including Trends.
        /// </summary>
        private readonly GenericMachineMeasurementsResponse _result;

        private GenericMachineMeasurementsRequest _request;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadMeasurementsProcessor" /> class.
        /// </summary>
        /// <param name="transporter">The transporter.</param>
        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new GenericMachineMeasurementsResponse();
        }

        /// <summary>
        /// Executes the asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Task&lt;GenericMachineMeasurementsResponse&gt;.</returns>
        /// <inheritdoc />
        protected override async Task<GenericMachineMeasurementsResponse> ExecuteAsync(GenericMachineMeasurementsRequest request)
        {
            // This must be stored before the flow runs, since the step conditions and parameter
            // factories read _request only when each step executes.
            _request = request;

            // Order matters: ReadFirmware runs first because SelfTest, ReadTrend and
            // ReadTrendOnDemand read _result.FirmwareVersion when they build their parameters.
            // ReadTrendOnDemand must follow ReadTrend because its condition inspects the trends
            // already read.
            var flow = ProcessorFlow.Create(
                ReadFirmware(),
                ReadBattery(),
                WriteTime(),
                SelfTest(),
                ReadTrend(),
                ReadTrendOnDemand()
            );

            await flow.InvokeAsync(OnStepFail);

            // The result is dispatched only after every step has finished, so listeners see the
            // final Trends.
            DispatchResult();

            return _result;
        }

        /// <summary>
        /// Gets the type of the command.
        /// </summary>
        protected override byte CommandType { get; }

        /// <summary>
        /// Reads the firmware.
        /// </summary>
        /// <returns>ProcessorTask.</returns>
        private ProcessorTask ReadFirmware()
        {
            var processor = new ReadFirmwareProcessor(Transporter);

            return ProcessorTask.New(processor, nameof(ReadFirmware))
                .OnSuccess(result => _result.FirmwareVersion = result);
        }

        /// <summary>
        /// Reads the battery.
        /// </summary>
        /// <returns>ProcessorTask.</returns>
        private ProcessorTask ReadBattery()
        {
            var processor = new ReadBatteryProcessor(Transporter);

            // Battery errors do not stop the flow, so BatteryVoltage keeps its previous value when
            // the read fails.
            return ProcessorTask.New(processor, nameof(ReadBattery))
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(GenericMachineReadMeasurementEvents.ReadingBatteryEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryVoltage = result;

                    Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                });
        }

        /// <summary>
        /// Writes the time.
        /// </summary>
        /// <returns>ProcessorTask.</returns>
        private ProcessorTask WriteTime()
        {
            var processor = new WriteTimeProcessor(Transporter);

            // The time value is read from the request when the step runs, not when the flow is
            // built.
            return ProcessorTask.New(processor, nameof(WriteTime))
                .SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        /// <summary>
        /// Selfs the test.
        /// </summary>
        /// <returns>ProcessorTask.</returns>
        private ProcessorTask SelfTest()
        {
            var processor = new SelfTestProcessor(Transporter);

            // Skipped unless the request asks for a self-test. Its errors are ignored, so a failed
            // self-test never blocks the trend reads.
            return ProcessorTask.New(processor, nameof(SelfTest))
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .SetParameter(() => new SmartSensorSelfTestRequest { NewTest = _request.IsNewSelfTest, FirmwareVersion = _result.FirmwareVersion })
                .OnBegin(() => DispatchState(GenericMachineReadMeasurementEvents.SelfTestEvent))
                .OnSuccess(result => Listeners.DispatchEvents(p => p.OnSelfTestComplete(result)));
        }

        /// <summary>
        /// Reads the trend.
        /// </summary>
        /// <returns>ProcessorTask.</returns>
        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);

            // This processor listens to the trend reader so it can forward start and progress
            // events. The final trend list comes from OnSuccess instead, so OnTrendEnd does
            // nothing.
            processor.RegisterListener(this);

            // Only error codes 308 and 311 are tolerated. Trends is set only on success, so a run
            // that ends on one of those codes leaves it unchanged.
            return ProcessorTask.New(processor, nameof(ReadTrend))
                .SetParameter(() => new GenericMachineTrendRequest
                {
                    Timestamp = _request.LastMeasurementUnixTimeSeconds,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreError(error => error.Code == 308 || error.Code == 311)
                .OnSuccess(result => _result.Trends = result);
        }

        /// <summary>
        /// Reads the trend on demand.
        /// </summary>
        /// <returns>ProcessorTask.</returns>
        private ProcessorTask ReadTrendOnDemand()
        {
            var processor = new ReadTrendOnDemandProcessor(Transporter);

            // Runs only when on-demand measurement is requested and ReadTrend left Trends null or
            // with fewer than 720 items. Success, device error and software failure all report
            // completion to listeners, with true only on success.
            return ProcessorTask.New(processor, nameof(ReadTrendOnDemand))
                .ExecuteIf(() => _request.MeasurementOnDemand &&
                                 (_result.Trends == null || _result.Trends.Count() < 720))
                .SetParameter(() => new GenericMachineTrendOnDemandRequest { FirmwareVersion = _result.FirmwareVersion })
                .OnBegin(() => DispatchState(GenericMachineReadMeasurementEvents.ReadingTrendOnDemandEvent))
                .OnSuccess(result =>
                {
                    // Trends may still be null here, either because ReadTrend ignored error 308 or
                    // 311 or because it failed. Starting from an empty list lets the single
                    // on-demand trend be appended.
                    if (_result.Trends == null)
                        _result.Trends = new List<GenericMachineTrend>();

                    // Concat returns a new sequence, so the combined result has to be assigned
                    // back to Trends.
                    _result.Trends = _result.Trends.Concat(new[] { result });

                    Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                })
                .OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                .OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)));
        }

        /// <summary>
        /// Raises when Trend processor is starting the operation.
        /// </summary>
        /// <param name="expectedCount">The expected number of trend items.</param>
        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            Listeners.DispatchEvents(p => p.OnEvent(GenericMachineReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));
        }

        /// <summary>
        /// Raises when a trend item has been read.
        /// </summary>
        /// <param name="trend">The trend.</param>
        /// <param name="current">The current.</param>
        /// <param name="total">The total.</param>
        void IReadTrendListener.OnTrendProgress(GenericMachineTrend trend, int current, int total)
        {
            Listeners.DispatchEvents(p => p.OnEvent(GenericMachineReadMeasurementEvents.ReadingTrendProgressEvent, new GenericMachineTrendProgress { Trend = trend, Current = current, Total = total }));
        }

        /// <summary>
        /// Raises when Trend items arrived
        /// </summary>
        /// <param name="trends">The list of trends.</param>
        void IReadTrendListener.OnTrendEnd(IEnumerable<GenericMachineTrend> trends)
        {

        }

        #region IDeviceCommandListener

        /// <summary>
        /// Raises on generic device or transfer error
        /// </summary>
        /// <param name="error">The error.</param>
        void IDeviceCommandListener<CommandError>.OnError(CommandError error)
        {
        }

        /// <summary>
        /// Raises on generic software error
        /// </summary>
        /// <param name="exception">The exception</param>
        void IDeviceCommandListener.OnFail(System.Exception exception)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Dispatches the complete flow fail event.
        /// </summary>
        /// <param name="stepKey">The step key.</param>
        /// <param name="exception">The exception.</param>
        private void OnStepFail(string stepKey, System.Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Register measurements events.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        private void DispatchState(FlowEventType eventType)
        {
            // State events carry no payload, unlike the trend start and progress events.
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        /// <summary>
        /// Notifies the listeners of operation result.
        /// </summary>
        private void DispatchResult()
        {
            // A null or empty Trends is reported as up to date. Any trend, including a single
            // on-demand one, is reported as a new result.
            if (_result.Trends?.Any() ?? false)
                Listeners.DispatchEvents(p => p.OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
        }

        #endregion
    }
}
