/*
 * Reads the WHNetworkID as a ushort. ExecuteAsync sends a DeviceConfig read request, and one
 * notification is handled by the callback. The callback checks that the payload is two bytes,
 * checks the header and decodes the value into _networkID, which ExecuteAsync then returns.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors.WirelessHart
{
	internal class ReadWHNetworkIDProcessor : CoMoProcessor<object, ushort, ICoMoProcessorListener>
	{
		/// <summary>
		/// The callback sets this field and ExecuteAsync returns it after the await. It stays 0 if
		/// no decode happens.
		/// </summary>
		ushort _networkID;
		public ReadWHNetworkIDProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}
		protected override async Task<ushort> ExecuteAsync(object _)
		{
			var sendData = CoMoRequestFactory.BuildReadRequest((byte)RequestCommandCode.DeviceConfig, (byte)DeviceConfigCommandCode.WirelessHartNetworkID);

			await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

			return _networkID;
		}
		private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
		{
			// The length is checked before the header, so a reply of any size other than
			// WHNetworkIDSize (2) is reported as InvalidResponseLength.
			if (payload.Length != OGSensorParameters.WHNetworkIDSize)
				ThrowErrorEvents(new CoMoError(CoMoErrorType.Param, CoMoErrorCode.InvalidResponseLength));
			else
			{
				HandleHeaderErrors(header, 0, true);
				_networkID = CoMoOGDecoder.BuildWHNetworkID(payload);
			}

			// false stops listening after this single reply.
			return Task.FromResult(false);
		}
	}
}
