/*
 * Reads the WHNetworkTagName, which can arrive over several notifications. Each payload is
 * appended to a collector sized WHNetworkTagNameSize (32 bytes). Once the collector is full, its
 * bytes are decoded into the string that ExecuteAsync returns. Listening goes on until a header
 * carries the EOT mark.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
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
	internal class ReadWHNetworkTagNameProcessor : CoMoProcessor<object, string, ICoMoProcessorListener>
	{
		ByteArrayCollector _collector;
		string _whNetworkTagName;
		int _sequenceNumber;
		public ReadWHNetworkTagNameProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}
		protected override async Task<string> ExecuteAsync(object _)
		{
			// Each run gets a new collector, so bytes from an earlier read do not mix into this
			// one.
			_collector = new ByteArrayCollector(OGSensorParameters.WHNetworkTagNameSize);

			var sendData = CoMoRequestFactory.BuildReadRequest((byte)RequestCommandCode.DeviceConfig, (byte)DeviceConfigCommandCode.WirelessHartTagName);

			await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.DeviceConfigAddress, sendData, OnResponseAsync, this);

			return _whNetworkTagName;
		}
		private Task<bool> OnResponseAsync(byte[] header, byte[] payload)
		{
			_collector.Collect(payload);

			// The name is decoded only once all expected bytes are in; until then the result stays
			// unset.
			if (_collector.IsComplete())
				_whNetworkTagName = CoMoOGDecoder.BuildWHNetworkTagName(_collector.GetData());

			// Each header is checked against the running sequence number, together with whether
			// the collector is now full.
			HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

			// The counter is advanced only after the check, so each packet is compared with the
			// number it had before this increment.
			CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

			// Returning true keeps the transporter listening; a header with the EOT mark ends the
			// exchange.
			return Task.FromResult(!CoMoDecoder.IsEot(header));
		}
	}
}
