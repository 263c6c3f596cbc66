/*
 * Reads a fixed set of nameplate variables from a handheld device and assembles them into one
 * HandHeldNameplate. The constructor builds a table that pairs each variable with a setter.
 * ExecuteAsync turns each entry into a ReadVariableProcessor step over the shared transporter and
 * runs all the steps as one ProcessorFlow. Each successful read writes its string into the shared
 * result through its setter. Step failures go to the OnStepFail listeners, and the filled object
 * is then dispatched to OnNameplateRead listeners and returned.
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
    internal class ReadNameplateProcessor
        : HandHeldProcessor<object, HandHeldNameplate, IReadNameplateListener>
    {
        private readonly List<VarInfo> _variables;
        /// <summary>
        /// Created once per instance, so repeated ExecuteAsync calls write into and return the same
        /// object.
        /// </summary>
        private readonly HandHeldNameplate _result;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new HandHeldNameplate();
            // Frequency and speed arrive as hex strings and are converted to float; every other
            // field stores the received text unchanged.
            _variables = new List<VarInfo>
            {
                New(VariableType.NameplateLineFrequency, (p, v) => p.LineFrequency = ToFloat(v)),
                New(VariableType.NameplateRunningSpeed, (p, v) => p.RunningSpeed = ToFloat(v)),
                New(VariableType.NameplateMotorName, (p, v) => p.MotorName = v),
                New(VariableType.NameplateMotorDescription, (p, v) => p.MotorDescription = v),
                New(VariableType.NameplateNDEBearingManufacturer, (p, v) => p.NDEBearingManufacturer = v),
                New(VariableType.NameplateNDEBearingNumber, (p, v) => p.NDEBearingNumber = v),
                New(VariableType.NameplateNDEBearingRFID, (p, v) => p.NDEBearingRFID = v),
                New(VariableType.NameplateDEBearingManufacturer, (p, v) => p.DEBearingManufacturer = v),
                New(VariableType.NameplateDEBearingNumber, (p, v) => p.DEBearingNumber = v),
                New(VariableType.NameplateDEBearingRFID, (p, v) => p.DEBearingRFID = v),
            };
        }

        protected override async Task<HandHeldNameplate> ExecuteAsync(object obj)
        {
            // One step is built per table entry, in table order.
            var processFlow = ProcessorFlow.Create(
                _variables.Select(p => ReadNameplateVariable(p)).ToArray()
            );
            await processFlow.InvokeAsync(OnStepFail);
            // Setters run only in OnSuccess, so a field whose read did not succeed keeps its
            // previous value.
            Listeners.DispatchEvents(p => p.OnNameplateRead(_result));
            return _result;
        }

        private ProcessorTask ReadNameplateVariable(VarInfo varInfo)
        {
            var processor = new ReadVariableProcessor(Transporter);
            var request = new HandHeldReadVariableRequest
            {
                Module = varInfo.Module,
                Variable = varInfo.Variable
            };
            // Every step gets the same key, the method name, so a stepKey reported to OnStepFail
            // does not say which variable failed.
            return ProcessorTask
                .New<HandHeldReadVariableRequest, string, IReadVariableListener, HandHeldError>(processor, nameof(ReadNameplateVariable))
                .SetParameter(() => request)
                .OnSuccess(value =>
                {
                    // varInfo is a struct copied into the closure, so each step applies the setter
                    // for its own variable.
                    varInfo.Setter(_result, value);
                });
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        private float ToFloat(string value)
        {
            return HandHeldDecoder.HexStringToFloat(value);
        }

        private struct VarInfo
        {
            public VariableType Variable { get; set; }
            public ModuleType Module { get; set; }
            public Action<HandHeldNameplate, string> Setter { get; set; }
        }

        /// <summary>
        /// Every entry is read from Module0; only the variable and the setter differ.
        /// </summary>
        private VarInfo New(VariableType variable, Action<HandHeldNameplate, string> setter)
        {
            return new VarInfo
            {
                Variable = variable,
                Module = ModuleType.Module0,
                Setter = setter
            };
        }
    }
}
