/*
 * Writes a WHNetworkID. The ushort is encoded, wrapped in a DeviceConfig write request and sent.
 * The header of the single reply is checked, and then ExecuteAsync returns true.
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
	internal class WriteWHNetworkIDProcessor : CoMoProcessor<ushort, bool, ICoMoProcessorListener>
	{
		public WriteWHNetworkIDProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		protected override async Task<bool> ExecuteAsync(ushort networkID)
		{
			// The encoder turns the ushort into the bytes that BuildWriteRequest places in the
			// request.
			var networkIDConfig = CoMoOGEncoder.EncodeWHNetworkID(networkID);
			var sendData = CoMoRequestFactory.BuildWriteRequest(networkIDConfig, (byte)RequestCommandCode.DeviceConfig, (byte)DeviceConfigCommandCode.WirelessHartNetworkID);

			await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

			return true;
		}

		/// <summary>
		/// The acknowledgement carries no value. Its header is checked as a lone final packet with
		/// sequence 0, and returning false ends the listen.
		/// </summary>
		private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
		{
			HandleHeaderErrors(header, 0, true);
			return Task.FromResult(false);
		}
	}
}
