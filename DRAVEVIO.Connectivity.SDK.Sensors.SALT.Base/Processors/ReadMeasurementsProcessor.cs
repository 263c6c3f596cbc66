/*
 * Reads a sensor's measurements by running three sub-processors over the shared Bluetooth
 * transporter: the firmware version, the current trend and, when the request asks for it, a
 * self-test. ExecuteAsync first stores the request and a fresh response in fields, because the
 * step callbacks and the self-test condition read those fields rather than taking them as
 * arguments. A successful step writes into the response or notifies listeners, and step failures
 * go to listeners through OnStepFail. OnMeasurementsRead fires with the response once the flow's
 * InvokeAsync completes.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class ReadMeasurementsProcessor : SALTProcessor<SALTMeasurementsRequest, SALTMeasurementsResponse, IReadMeasurementsListener>
    {
        private SALTMeasurementsRequest _request;
        private SALTMeasurementsResponse _result;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<SALTMeasurementsResponse> ExecuteAsync(SALTMeasurementsRequest request)
        {
            _request = request;
            _result = new SALTMeasurementsResponse();

            // The firmware and self-test steps are marked IgnoreAllErrors; the trend step is not.
            ProcessorFlow taskFlow = ProcessorFlow.Create(ReadFirmware(), ReadTrend(), ReadSelfTest());
            await taskFlow.InvokeAsync(OnStepFail);

            // Fields whose step never reached its success callback keep the defaults of a new
            // SALTMeasurementsResponse.
            Listeners.DispatchEvents(p => p.OnMeasurementsRead(_result));

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            ReadFirmwareProcessor processor = new ReadFirmwareProcessor(Transporter);
            return ProcessorTask.New(processor, "ReadFirmware").IgnoreAllErrors().OnSuccess(fwVersion =>
            {
                _result.FirmwareVersion = fwVersion;
                Listeners.DispatchEvents(p => p.OnFirmwareRead(fwVersion));
            });
        }

        private ProcessorTask ReadTrend()
        {
            ReadTrendCurrentProcessor processor = new ReadTrendCurrentProcessor(Transporter);
            return ProcessorTask.New(processor, "ReadTrend").OnSuccess(trend => _result.Trend = trend);
        }

        private ProcessorTask ReadSelfTest()
        {
            ReadSelfTestProcessor processor = new ReadSelfTestProcessor(Transporter);
            // The self-test result is only dispatched to listeners, never stored in _result.
            return ProcessorTask.New(processor, "ReadSelfTest").ExecuteIf(() => _request.IsSelfTestRequired).IgnoreAllErrors().OnSuccess(selfTest =>
                Listeners.DispatchEvents(p => p.OnSelfTestRead(selfTest)));
        }

        private void OnStepFail(string stepKey, System.Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }
}
