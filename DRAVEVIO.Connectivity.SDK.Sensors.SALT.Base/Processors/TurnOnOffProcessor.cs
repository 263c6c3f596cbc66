/*
 * Switches the sensor on or off. It writes an empty request that carries the On or Off header
 * command, then waits on notifications until the transporter reports that the exchange is
 * complete. Each notification goes to OnDataReceivedAsync, which checks for an Ack. Listeners
 * receive OnTurnedOnOff only after the wait ends.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
	internal class TurnOnOffProcessor : SALTProcessor<bool, bool, ITurnOnOffListener>
	{
		public TurnOnOffProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		protected override async Task<bool> ExecuteAsync(bool turnOn)
		{
			var command = turnOn ? SALTHeaderCommand.On : SALTHeaderCommand.Off;
			var dataToWrite = SALTRequestFactory.BuildEmptyRequest(command);

			await Transporter.WriteAndListenNotifyUntilCompletedAsync(
				Addresses.TransmitDataFullAddress,
				dataToWrite,
				OnDataReceivedAsync,
				this);

			// This line runs only if the awaited write finishes without throwing. Listeners and
			// the true result therefore both mean that the exchange completed.
			Listeners.DispatchEvents(p => p.OnTurnedOnOff(turnOn));
			return true;
		}

		private Task<bool> OnDataReceivedAsync(SALTHeaderCommand command, string completeData)
		{
			// Any reply command other than Ack is reported as an InvalidResponse SALTError.
			if (command != SALTHeaderCommand.Ack)
			{
				ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
			}

			return Task.FromResult(false);
		}
	}
}
