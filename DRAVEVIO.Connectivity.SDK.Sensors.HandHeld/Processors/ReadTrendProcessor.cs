/*
 * Reads a fixed set of measurement variables from a handheld device and collects them into one
 * measurement object. The constructor builds a table pairing each variable and module with a
 * setter for the matching property. On execution, each table entry becomes a read task that uses
 * its own ReadVariableProcessor on the shared transporter. The tasks run as one flow, and each
 * successful read decodes its hex string to a float and writes it into the shared result.
 * Listeners then receive the result, and any step failures are forwarded to them by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
	internal class ReadTrendProcessor : HandHeldProcessor<object, HandHeldMeasurement, IReadTrendListener>
	{
		/// <summary>
		/// Lookup table built once per instance; each entry has 28 reads per execution, one per
		/// variable and module pair.
		/// </summary>
		private readonly List<VarInfo> _variables;
        /// <summary>
        /// One result object reused across every execution: a step that fails leaves its property
        /// at whatever value an earlier run or the constructor gave it.
        /// </summary>
        private readonly HandHeldMeasurement _result;

		public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
		{
            _result = new HandHeldMeasurement();
            // The same variable can appear once per module, for example RMSVelocityX for M1 and
            // M2, and each entry writes a different property, so no read overwrites another.
            _variables = new List<VarInfo>()
			{
				New(VariableType.TemperatureNDE, ModuleType.M0, (p, v) => (p.TemperatureNDE) = v),
				New(VariableType.TemperatureDE, ModuleType.M0, (p, v) => (p.TemperatureDE) = v),

				New(VariableType.RMSVelocityX, ModuleType.M1, (p, v) => (p.RMSVelocityXM1) = v),
				New(VariableType.RMSVelocityX, ModuleType.M2, (p, v) => (p.RMSVelocityXM2) = v),

				New(VariableType.RMSVelocityY, ModuleType.M1, (p, v) => (p.RMSVelocityYM1) = v),
				New(VariableType.RMSVelocityY, ModuleType.M2, (p, v) => (p.RMSVelocityYM2) = v),

				New(VariableType.RMSVelocityZ, ModuleType.M1, (p, v) => (p.RMSVelocityZM1) = v),
				New(VariableType.RMSVelocityZ, ModuleType.M2, (p, v) => (p.RMSVelocityZM2) = v),

				New(VariableType.RMSAccelerationX, ModuleType.M1, (p, v) => (p.RMSAccelerationXM1) = v),
				New(VariableType.RMSAccelerationX, ModuleType.M2, (p, v) => (p.RMSAccelerationXM2) = v),

				New(VariableType.RMSAccelerationY, ModuleType.M1, (p, v) => (p.RMSAccelerationYM1) = v),
				New(VariableType.RMSAccelerationY, ModuleType.M2, (p, v) => (p.RMSAccelerationYM2) = v),

				New(VariableType.RMSAccelerationZ, ModuleType.M1, (p, v) => (p.RMSAccelerationZM1) = v),
				New(VariableType.RMSAccelerationZ, ModuleType.M2, (p, v) => (p.RMSAccelerationZM2) = v),

				New(VariableType.LineFrequency, ModuleType.M0, (p, v) => (p.LineFrequencyM0) = v),
				New(VariableType.LineFrequency, ModuleType.M1, (p, v) => (p.LineFrequencyM1) = v),
				New(VariableType.LineFrequency, ModuleType.M2, (p, v) => (p.LineFrequencyM2) = v),

				New(VariableType.RunningSpeed, ModuleType.M0, (p, v) => (p.RunningSpeedM0) = v),
				New(VariableType.RunningSpeed, ModuleType.M1, (p, v) => (p.RunningSpeedM1) = v),
				New(VariableType.RunningSpeed, ModuleType.M2, (p, v) => (p.RunningSpeedM2) = v),

				New(VariableType.LineFreqCalcQuality, ModuleType.M1, (p, v) => (p.LineFreqCalcQualityM1) = v),
				New(VariableType.LineFreqCalcQuality, ModuleType.M2, (p, v) => (p.LineFreqCalcQualityM2) = v),

				New(VariableType.RunningSpeedCalcQuality, ModuleType.M1, (p, v) => (p.RunningSpeedCalcQualityM1) = v),
				New(VariableType.RunningSpeedCalcQuality, ModuleType.M2, (p, v) => (p.RunningSpeedCalcQualityM2) = v),

				New(VariableType.HighFrequencyRms, ModuleType.M1, (p, v) => (p.HighFrequencyRmsM1) = v),
				New(VariableType.HighFrequencyRms, ModuleType.M2, (p, v) => (p.HighFrequencyRmsM2) = v),

				New(VariableType.HighFrequencyCrestFactor, ModuleType.M1, (p, v) => (p.HighFrequencyCrestFactorM1) = v),
				New(VariableType.HighFrequencyCrestFactor, ModuleType.M2, (p, v) => (p.HighFrequencyCrestFactorM2) = v),
			};
		}

		/// <summary>
		/// Small factory that keeps the table initializer short.
		/// </summary>
		private VarInfo New(VariableType variable, ModuleType module, Action<HandHeldMeasurement, float> setter)
		{
			return new VarInfo()
			{
				Variable = variable, 
				Module = module, 
				Setter = setter
			};
		}

        protected override async Task<HandHeldMeasurement> ExecuteAsync(object obj)
        {
            // One ProcessorTask per table entry, gathered into a single flow. OnStepFail receives
            // the key of any step that fails.
            var flow = ProcessorFlow.Create(_variables.Select(p => ReadMeasurementVariable(p)).ToArray());
            await flow.InvokeAsync(OnStepFail);

            // Success is dispatched once the flow's await completes, with whatever the successful
            // steps wrote into the shared result.
            Listeners.DispatchEvents(p => p.OnReadMeasurementSuccess(_result));

            return _result;
        }

        /// <summary>
        /// Value type: each read task's lambda captures its own copy of the entry.
        /// </summary>
        private struct VarInfo
		{
			public VariableType Variable { get; set; }
			public ModuleType Module { get; set; }
			public Action<HandHeldMeasurement, float> Setter { get; set; }
		}
        
		private ProcessorTask ReadMeasurementVariable(VarInfo varInfo)
		{
			// A fresh read processor per variable, all sharing this processor's transporter.
			var processor = new ReadVariableProcessor(Transporter);
			var request = new HandHeldReadVariableRequest()
			{
				Module = varInfo.Module,
				Variable = varInfo.Variable
			};

			var task = ProcessorTask.New<HandHeldReadVariableRequest, string, IReadVariableListener, HandHeldError>(processor, "ReadMeasurementVariable");

			// The parameter factory returns the request captured above, and the success handler
			// stores the decoded value through the entry's setter.
			return task.SetParameter(() => request)
				.OnSuccess(value =>
				{
					// The device answers with a hex string, which is converted to a float before
					// it is stored.
					varInfo.Setter(_result, HandHeldDecoder.HexStringToFloat(value));
				});
		}

        /// <summary>
        /// Forwards a failed step's key and exception to every listener.
        /// </summary>
        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }

}
