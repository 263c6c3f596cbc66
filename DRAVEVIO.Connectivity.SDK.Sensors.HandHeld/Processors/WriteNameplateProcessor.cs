/*
 * Writes a HandHeldNameplate to the device as a sequence of single-variable writes, each run by
 * its own WriteVariableProcessor on the shared transporter. The constructor fixes a table that
 * maps each nameplate variable to Module0 and a getter. ExecuteAsync stores the request and builds
 * one ProcessorTask per table entry, in table order. It runs them as a ProcessorFlow that reports
 * step failures to listeners, then reports success and returns true.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class WriteNameplateProcessor : HandHeldProcessor<HandHeldNameplate, bool, IWriteNameplateListener>
    {
        private struct VarInfo
        {
            public VariableType Variable { get; set; }

            public ModuleType Module { get; set; }

            public Func<HandHeldNameplate, object> Getter { get; set; }
        }

        /// <summary>
        /// The order of this list is the order of the writes in the flow.
        /// </summary>
        private readonly List<VarInfo> _variables;
        
        /// <summary>
        /// Set at the start of ExecuteAsync and read by WriteNameplateVariable, so it must be
        /// assigned before the tasks are built.
        /// </summary>
        private HandHeldNameplate _request;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _variables = new List<VarInfo>()
            {
                New(VariableType.NameplateLineFrequency, p => p.LineFrequency),
                New(VariableType.NameplateRunningSpeed, p => p.RunningSpeed),
                New(VariableType.NameplateMotorName, p => p.MotorName),
                New(VariableType.NameplateMotorDescription, p => p.MotorDescription),
                New(VariableType.NameplateNDEBearingManufacturer, p => p.NDEBearingManufacturer),
                New(VariableType.NameplateNDEBearingNumber, p => p.NDEBearingNumber),
                New(VariableType.NameplateNDEBearingRFID, p => p.NDEBearingRFID),
                New(VariableType.NameplateDEBearingManufacturer, p => p.DEBearingManufacturer),
                New(VariableType.NameplateDEBearingNumber, p => p.DEBearingNumber),
                New(VariableType.NameplateDEBearingRFID, p => p.DEBearingRFID),
            };
        }

        protected override async Task<bool> ExecuteAsync(HandHeldNameplate request)
        {
            _request = request;

            var flow = ProcessorFlow.Create(
                _variables.Select(p => WriteNameplateVariable(p)).ToArray()
            );

            // Each step failure is passed to OnStepFail, which forwards it to the listeners.
            await flow.InvokeAsync(OnStepFail);

            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());

            return true;
        }

        private ProcessorTask WriteNameplateVariable(VarInfo varInfo)
        {
            var valueProcessor = new WriteVariableProcessor(Transporter);
            // The value is read when the task is built, so later changes to the nameplate object
            // are not seen by this write.
            var variableValue = varInfo.Getter((HandHeldNameplate)_request);

            // Floats become hex strings through HandHeldEncoder; every other value uses ToString,
            // and a null string stays null.
            var request = new HandHeldWriteVariableRequest
            {
                Module = varInfo.Module,
                Variable = varInfo.Variable,
                Value = variableValue is float value ? HandHeldEncoder.FloatToHexString(value) : variableValue?.ToString()
            };

            // ExecuteIf skips tasks whose value is null. A null MotorName therefore writes
            // nothing, while LineFrequency, a float, is always written.
            return ProcessorTask.New(valueProcessor, nameof(WriteNameplateVariable)).ExecuteIf(() => variableValue?.ToString() != null).SetParameter(() => request);
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            // Every registered listener must implement IFlowEventListener, or this cast throws.
            Listeners.DispatchEvents((p) => ((IFlowEventListener)p).OnStepFail(stepKey, exception));
        }

        private VarInfo New(VariableType variable, Func<HandHeldNameplate, object> getter)
        {
            // Every nameplate variable targets Module0.
            return new VarInfo { Variable = variable, Module = ModuleType.Module0, Getter = getter };
        }
    }
}
