/*
 * Writes the current UTC time to a Star device. The encoder produces the payload bytes, which are
 * converted to a string and written as the TimeValueUtc variable by a one-task flow that delegates
 * to the shared variable-write processor. Listeners are notified afterwards.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Listeners;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Processors
{
    internal class WriteTimeProcessor : SALTProcessor<object, bool, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object _)
        {
            // The time is encoded when the command runs, not when the processor is built.
            var payload = SALTEncoder.GetEncodedUtcTime();
            
            // The flow is started with null and awaited, so a write that throws skips both the
            // success dispatch and the true result.
            await ProcessorFlow.Create(new IFlowTask[]
            {
                WriteVariable(SALTVariableType.TimeValueUtc, 4, StringUtils.ByteArrayToString(payload))
            }).InvokeAsync(null).ConfigureAwait(false);
            
            this.Listeners.DispatchEvents(p => p.OnWriteTimeSuccess());

            return true;
        }


        private ProcessorTask WriteVariable(SALTVariableType variableType, byte variableLength, string variableValue)
        {
            // The request is built lazily by the parameter factory, and the sub-processor reuses
            // this processor's transporter.
            return ProcessorTask.New<SALTWriteVariableRequest, bool, ISALTProcessorListener, SALTError>(new WriteVariableProcessor(this.Transporter), "WriteVariable")
                .SetParameter(() => new SALTWriteVariableRequest(variableType, variableLength, variableValue));
        }
    }
}
