/*
 * Builds the current trend reading from the advertisement data that the connected device was
 * discovered with, then notifies listeners and returns the result. It sends nothing to the device.
 * ExecuteAsync takes the device's advertisement records, picks two of them by record type, and
 * passes both payloads to SALTDecoder.BuildTrendData.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
	internal class ReadTrendCurrentProcessor : SALTProcessor<object, SALTTrend, IReadTrendCurrentListener>
	{
		public ReadTrendCurrentProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

		protected override Task<SALTTrend> ExecuteAsync(object a)
		{
			// If any link in this chain is null, or the discovered device is not an IBleDevice,
			// bleDevice is null. Both payloads below then become null, and FirstOrDefault takes
			// only the first record that matches.
			var bleDevice = Transporter.DeviceConnection?.Device?.DiscoveredDevice as IBleDevice;

			var manufacturerData =
				bleDevice?.AdvertisementRecords?.FirstOrDefault(
					p => (int)p.Type == 0xFF)?.Data;

			var deviceParametersService =
				bleDevice?.AdvertisementRecords?.FirstOrDefault(
					p => p.Type == BleAdvertisementRecordType.UuidsComplete128Bit)?.Data;

			var trend = SALTDecoder.BuildTrendData(deviceParametersService, manufacturerData);
			Listeners.DispatchEvents(p => p.OnReadTrendCurrent(trend));

			return Task.FromResult(trend);
		}
	}
}
