/*
 * Writes the WHNetworkTagName in chunks. The encoded name goes to a CoMoWriter bounded by the
 * connection MTU. Each chunk is sent as its own DeviceConfig write request, and its single reply
 * is header-checked before the next chunk goes out.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors.WirelessHart
{
	internal class WriteWHNetworkTagNameProcessor : CoMoProcessor<string, bool, ICoMoProcessorListener>
	{
		CoMoWriter _writer;
		public WriteWHNetworkTagNameProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		protected override async Task<bool> ExecuteAsync(string tagName)
		{
			var tagNameConfig = CoMoOGEncoder.EncodeWHNetworkTagName(tagName);
			// A new writer on each run means progress from an earlier name is not carried into
			// this one.
			_writer = new CoMoWriter(tagNameConfig, Transporter.ConnectionMTU);

			// The loop awaits each packet, so at most one chunk is in flight at a time.
			while (!_writer.IsComplete())
				await WritePacketAsync();

			return true;
		}
		private async Task WritePacketAsync()
		{
			// The request is built from the writer, so it carries the chunk at the writer's
			// current position.
			var sendData = CoMoRequestFactory.BuildWriteRequest(_writer, (byte)RequestCommandCode.DeviceConfig, (byte)DeviceConfigCommandCode.WirelessHartTagName);

			await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

			// The writer moves forward only after the reply arrives. Without this step IsComplete
			// would stay false and the loop would resend the same chunk.
			_writer.AddTxByteCount(_writer.GetNextTxByteCount());
		}
		private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
		{
			HandleHeaderErrors(header, 0, true);
			return Task.FromResult(false);
		}
	}
}
