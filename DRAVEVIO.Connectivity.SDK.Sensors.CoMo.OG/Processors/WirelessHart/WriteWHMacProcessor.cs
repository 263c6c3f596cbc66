/*
 * Writes a WHMac value. The bytes are encoded as a WirelessHart config, wrapped in a DeviceConfig
 * write request and sent. The single reply's header is checked, and then ExecuteAsync returns
 * true.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors.WirelessHart
{
	internal class WriteWHMacProcessor : CoMoProcessor<byte[], bool, ICoMoProcessorListener>
	{
		public WriteWHMacProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		/// <summary>
		/// whMac is passed to the encoder as given; this method does not check its length.
		/// </summary>
		protected override async Task<bool> ExecuteAsync(byte[] whMac)
		{
			var whMacConfig = CoMoOGEncoder.EncodeWirelessHartConfig(whMac);
			var sendData = CoMoRequestFactory.BuildWriteRequest(whMacConfig, (byte)RequestCommandCode.DeviceConfig, (byte)DeviceConfigCommandCode.WirelessHartMAC);

			await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

			return true;
		}
		/// <summary>
		/// The reply has no data to decode. Only its header is checked, as a lone final packet with
		/// sequence 0, and false ends the listen.
		/// </summary>
		private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
		{
			HandleHeaderErrors(header, 0, true);
			return Task.FromResult(false);
		}
	}
}
