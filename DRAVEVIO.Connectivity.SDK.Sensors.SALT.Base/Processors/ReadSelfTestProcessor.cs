/*
 * Runs a sensor self-test by reading eleven device variables, one step each, over the shared
 * transporter. Each returned hex string is decoded into a field of a local SALTSelfTest.
 * ExecuteAsync passes the steps to a ProcessorFlow and forwards step failures to listeners through
 * OnStepFail, then dispatches OnSelfTestRead with the result and returns it. ReadVariable wraps a
 * new ReadVariableProcessor for each variable and hands the raw string to that step's decoder
 * callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class ReadSelfTestProcessor : SALTProcessor<object, SALTSelfTest, IReadSelfTestListener>
    {
        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<SALTSelfTest> ExecuteAsync(object _)
        {
            SALTSelfTest result = new SALTSelfTest();

            // Decoders follow each field's type: signed bytes for the two temperature limits and
            // RSSI, unsigned shorts for battery level and purge count, and singles for both
            // dispense values. The exchange dates use date-times, and the software version uses a
            // firmware-version parser.
            ProcessorFlow taskFlow = ProcessorFlow.Create(
                ReadVariable(SALTVariableType.TimeSetting, p => result.LubricationSchedule = SALTDecoder.HexStringToLubricationSchedule(p)),
                ReadVariable(SALTVariableType.MinimumTemperature, p => result.MinTemperature = SALTDecoder.HexStringToSByte(p)),
                ReadVariable(SALTVariableType.MaximumTemperature, p => result.MaxTemperature = SALTDecoder.HexStringToSByte(p)),
                ReadVariable(SALTVariableType.SoftwareVersion, p => result.SWVersion = SALTDecoder.HexStringToFWVersion(p)),
                ReadVariable(SALTVariableType.BatteryLevel, p => result.BatteryLevel = SALTDecoder.HexStringToUShort(p)),
                ReadVariable(SALTVariableType.LastExchange, p => result.LastExchange = SALTDecoder.HexStringToDateTime(p)),
                ReadVariable(SALTVariableType.NextExchange, p => result.NextExchange = SALTDecoder.HexStringToDateTime(p)),
                ReadVariable(SALTVariableType.Rssi, p => result.RSSI = SALTDecoder.HexStringToSByte(p)),
                ReadVariable(SALTVariableType.OverallDispenseValue, p => result.OverallDispenseValue = SALTDecoder.HexStringToSingle(p)),
                ReadVariable(SALTVariableType.DispenseValue, p => result.DispenseValue = SALTDecoder.HexStringToSingle(p)),
                ReadVariable(SALTVariableType.PurgeCount, p => result.PurgeCount = SALTDecoder.HexStringToUShort(p))
            );

            // Fields whose read never reached its success callback keep the defaults of a new
            // SALTSelfTest, which is still dispatched and returned.
            await taskFlow.InvokeAsync(OnStepFail);

            Listeners.DispatchEvents(p => p.OnSelfTestRead(result));

            return result;
        }

        private ProcessorTask ReadVariable(SALTVariableType variableType, System.Action<string> onSuccess)
        {
            ReadVariableProcessor processor = new ReadVariableProcessor(Transporter);
            // All eleven steps are registered under the same key, "ReadVariable", so the key alone
            // does not say which variable a step reads.
            return ProcessorTask.New(processor, "ReadVariable").SetParameter(() => new SALTReadVariableRequest(variableType)).OnSuccess(variableValue => onSuccess.Invoke(variableValue));
        }

        private void OnStepFail(string stepKey, System.Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }
}
