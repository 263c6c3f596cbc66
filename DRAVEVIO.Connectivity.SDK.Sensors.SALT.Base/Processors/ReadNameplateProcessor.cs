/*
 * Reads a sensor's nameplate, its cartridge size and lubrication schedule, as two variable reads
 * over the shared transporter. ExecuteAsync builds a flow of ReadVariable steps whose success
 * callbacks decode the returned hex string into a local SALTNameplate. Step failures go to
 * listeners through OnStepFail, and then OnReadNameplateSuccess is dispatched and the result
 * returned.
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
    internal class ReadNameplateProcessor : SALTProcessor<object, SALTNameplate, IReadNameplateListener>
    {

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<SALTNameplate> ExecuteAsync(object _)
        {
            SALTNameplate result = new SALTNameplate();

            ProcessorFlow taskFlow = ProcessorFlow.Create(
                ReadVariable(SALTVariableType.LCSize, p => result.CartridgeSize = (SALTCartridgeSize) SALTDecoder.HexStringToByte(p)),
                ReadVariable(SALTVariableType.TimeSetting, p => result.LubricationSchedule = SALTDecoder.HexStringToLubricationSchedule(p))
            );

            await taskFlow.InvokeAsync(OnStepFail);

            Listeners.DispatchEvents(p => p.OnReadNameplateSuccess(result));

            return result;
        }

        /// <summary>
        /// Each call builds its own ReadVariableProcessor on the shared transporter. Every step is
        /// registered under the key "ReadVariable", so the key alone does not tell which variable a
        /// step reads.
        /// </summary>
        private ProcessorTask ReadVariable(SALTVariableType variableType, System.Action<string> onSuccess)
        {
            ReadVariableProcessor processor = new ReadVariableProcessor(Transporter);
            return ProcessorTask.New(processor, "ReadVariable").SetParameter(() => new SALTReadVariableRequest(variableType)).OnSuccess(variableValue => onSuccess.Invoke(variableValue));
        }

        private void OnStepFail(string stepKey, System.Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }
}
