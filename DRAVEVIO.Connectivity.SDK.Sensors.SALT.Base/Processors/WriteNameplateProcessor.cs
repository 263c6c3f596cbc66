/*
 * Writes a nameplate to the sensor as a single flow. The flow writes the cartridge size and
 * lubrication schedule from the request, then the fixed texts Area, Plant and Point, and then
 * resets the PIN through AuthenticateResetProcessor. Each variable step wraps its own
 * WriteVariableProcessor on the shared transporter. Failures are routed to OnStepFail, and
 * OnWriteNameplateSuccess fires only once the awaited flow returns.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
	internal class WriteNameplateProcessor : SALTProcessor<SALTNameplate, bool, IWriteNameplateListener>
	{
		public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		protected override async Task<bool> ExecuteAsync(SALTNameplate request)
		{
			var flow = ProcessorFlow.Create(
				WriteVariable(SALTVariableType.LCSize, 0x01,
					SALTEncoder.EncodeByte((byte)request.CartridgeSize)),
				WriteVariable(SALTVariableType.TimeSetting, 0x01,
					SALTEncoder.EncodeLubricationSchedule(request.LubricationSchedule)),
				WriteVariable(SALTVariableType.Area, (byte)"Area".Length, SALTEncoder.EncodeString("Area")),
				WriteVariable(SALTVariableType.Plant, (byte)"Plant".Length, SALTEncoder.EncodeString("Plant")),
				WriteVariable(SALTVariableType.Point, (byte)"Point".Length, SALTEncoder.EncodeString("Point")),
				SetDefaultPin());

			await flow.InvokeAsync(OnStepFail);

			Listeners.DispatchEvents(p => p.OnWriteNameplateSuccess());
			return true;
		}

		/// <summary>
		/// The reset step is registered under the key "SetDefaultPin". It always passes the same
		/// fixed PIN string rather than a value taken from the request.
		/// </summary>
		private ProcessorTask SetDefaultPin()
		{
			var processor = new AuthenticateResetProcessor(Transporter);
			return ProcessorTask
				.New<string, bool, IAuthenticateResetListener, SALTError>(processor, "SetDefaultPin")
				.SetParameter(() => "1234");
		}

		private ProcessorTask WriteVariable(SALTVariableType variableType, byte variableLength, string variableValue)
		{
			var processor = new WriteVariableProcessor(Transporter);

			// Each call creates a fresh processor per step and supplies the request through a
			// lambda that captures the arguments. All variable steps share the key
			// "WriteVariable".
			return ProcessorTask
				.New<SALTWriteVariableRequest, bool, ISALTProcessorListener, SALTError>(processor, "WriteVariable")
				.SetParameter(() => new SALTWriteVariableRequest(variableType, variableLength, variableValue));
		}

		private void OnStepFail(string stepKey, Exception exception)
		{
			// Every registered listener must implement IFlowEventListener; otherwise the explicit
			// cast throws InvalidCastException.
			Listeners.DispatchEvents(p => ((IFlowEventListener)p).OnStepFail(stepKey, exception));
		}
	}
}
