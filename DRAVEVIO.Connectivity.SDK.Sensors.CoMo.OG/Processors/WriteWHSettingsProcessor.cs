/*
 * Writes a set of WirelessHart settings as one flow of four steps, in the order MAC, network ID,
 * join key, tag name. Each step runs its own writer processor and runs only when its member of the
 * request is set, so null members are not written. Step failures go to listeners through
 * OnStepFail. After the flow, a success event carrying the request is dispatched.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors.WirelessHart;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
	internal class WriteWHSettingsProcessor : CoMoProcessor<CoMoOGWirelessHartSettings, bool, IWriteWHSettingsListener>
	{
		CoMoOGWirelessHartSettings _request;
		public WriteWHSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}
		protected override async Task<bool> ExecuteAsync(CoMoOGWirelessHartSettings wirelessHartSettings)
		{
			// The request is kept in a field because the step conditions and parameters are
			// lambdas that read it when the flow runs, not when the steps are built.
			_request = wirelessHartSettings;

			var flow = ProcessorFlow.Create(
				WriteWHMac(),
				WriteWHNetworkID(),
				WriteWHNetworkJoinKey(),
				WriteWHNetworkTagName()
			);

			await flow.InvokeAsync(OnStepFail);

			// The event carries the whole request, including the null members whose steps were
			// skipped.
			Listeners.DispatchEvents(p => p.OndWHSettingsWriteSuccess(_request));

			return true;
		}
		private ProcessorTask WriteWHMac()
		{
			var processor = new WriteWHMacProcessor(Transporter);

			return ProcessorTask
				.New(processor, nameof(WriteWHMac))
				.ExecuteIf(() => _request.WHMac != null)
				.SetParameter(() => _request.WHMac);
		}
		private ProcessorTask WriteWHNetworkID()
		{
			var processor = new WriteWHNetworkIDProcessor(Transporter);

			return ProcessorTask
				.New(processor, nameof(WriteWHNetworkID))
				.ExecuteIf(() => _request.NetworkID.HasValue)
				.SetParameter(() => _request.NetworkID.Value);
		}
		private ProcessorTask WriteWHNetworkJoinKey()
		{
			var processor = new WriteWHNetworkJoinKeyProcessor(Transporter);

			return ProcessorTask
				.New(processor, nameof(WriteWHNetworkJoinKey))
				.ExecuteIf(() => _request.NetworkJoinKey != null)
				.SetParameter(() => _request.NetworkJoinKey);
		}
		private ProcessorTask WriteWHNetworkTagName()
		{
			var processor = new WriteWHNetworkTagNameProcessor(Transporter);

			return ProcessorTask
				.New(processor, nameof(WriteWHNetworkTagName))
				.ExecuteIf(() => _request.NetworkTagName != null)
				.SetParameter(() => _request.NetworkTagName);
		}
		/// <summary>
		/// This is the flow's failure callback. It forwards the step key (the nameof of the step
		/// method) and the exception to every listener.
		/// </summary>
		private void OnStepFail(string stepKey, Exception exception)
		{
			Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
		}
	}
}
