/*
 * Writes a WHNetworkJoinKey. The string is encoded, sent in one DeviceConfig write request, and
 * the single reply's header is checked before ExecuteAsync returns true.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors.WirelessHart
{
	internal class WriteWHNetworkJoinKeyProcessor : CoMoProcessor<string, bool, ICoMoProcessorListener>
	{
		public WriteWHNetworkJoinKeyProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		protected override async Task<bool> ExecuteAsync(string joinKey)
		{
			// joinKey goes to the encoder unchanged; no length check against WHNetworkJoinKeySize
			// happens here.
			var joinKeyConfig = CoMoOGEncoder.EncodeWHNetworkJoinKey(joinKey);
			var sendData = CoMoRequestFactory.BuildWriteRequest(joinKeyConfig, (byte)RequestCommandCode.DeviceConfig, (byte)DeviceConfigCommandCode.WirelessHartNetworkJoinKey);

			await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

			return true;
		}

		/// <summary>
		/// Only the acknowledgement's header matters: it is checked as packet 0 and as the final
		/// packet, and false stops further listening.
		/// </summary>
		private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
		{
			HandleHeaderErrors(header, 0, true);
			return Task.FromResult(false);
		}
	}
}
