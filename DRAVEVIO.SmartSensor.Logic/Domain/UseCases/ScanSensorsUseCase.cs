/*
 * Runs a Bluetooth discovery for the supported device types and forwards device enter, exit and
 * update events to the caller, filtered by requested and excluded IDs. When a device matches a
 * stored asset, the asset's SensorRange is also updated from the device's signal strength. Nearby
 * devices already known to the device manager can be replayed as Enters events before discovery
 * starts. _isScanning blocks overlapping runs, and Stop clears the callback so later events reach
 * no one.
 */
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Constants;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts.Localization;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	public class ScanSensorsUseCase : IUseCase<ScanSensorsUseCase.Parameters, ScanSensorsUseCase.ICallback>, IDiscoveryListener, IDeviceRangeListener
	{
		private readonly IScannerManager _scanner;
		private readonly IDeviceManager _deviceManager;
		private readonly DRAVEVIO.SmartSensor.Common.Utils.Basic.MemoryStorage<AssetExtendedResponse> _assetMemoryStorage;

		private ICallback _callback;
		private Parameters _parameters;
		private bool _isScanning;

		public ScanSensorsUseCase(IScannerManager scannerManager, IDeviceManager deviceManager, DRAVEVIO.SmartSensor.Common.Utils.Basic.MemoryStorage<AssetExtendedResponse> assetMemoryStorage)
		{
			_scanner = scannerManager;
			_deviceManager = deviceManager;
			_assetMemoryStorage = assetMemoryStorage;
		}

		public async Task ExecuteAsync(Parameters parameters = null, ICallback callback = null)
		{
			// A call made while already scanning returns without storing its parameters or
			// callback, so that caller receives no events.
			if (_isScanning) return;

			_callback = callback;
			_parameters = parameters;

			// Whatever error BluetoothUtils reports, the caller receives a DeviceFoundTimeout scan
			// error.
			await BluetoothUtils.InvokeBleOperationAsync(async () =>
			{
				_isScanning = true;

				// Null parameters count as using the cache, replaying every cached nearby device
				// as Enters before discovery starts.
				if (_parameters?.UseNearbyCache ?? true)
					_deviceManager.NearbyDevices.Foreach(p => DispatchDeviceStatusChange(p, SensorStautusChangeType.Enters));

				// Discovery begins one second after the replay.
				await Task.Delay(1000);
				_scanner.AddDiscoveryListener(this);
				await _scanner.StartDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);
			},
			error =>
			{
				// here timeout because the operation already happens in background.
				_callback?.OnScanError(new ScanError(ScanErrorType.DeviceFoundTimeout));
			},
			DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorRange.All,
			_parameters?.ShowMessages ?? false);
		}

		public void Stop()
		{
			// The callback is cleared even when no scan is running.
			_callback = null;

			if (_isScanning)
			{
				_isScanning = false;

				_scanner.RemoveDiscoveryListener(this);
				// Not awaited, so Stop returns before discovery has actually stopped.
				_scanner.StopDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);
			}
		}
		
		void IDeviceRangeListener.OnDeviceEntersRange(Device device)
		{
			DispatchDeviceStatusChange(device, SensorStautusChangeType.Enters);
		}

		void IDeviceRangeListener.OnDeviceExitsRange(Device device)
		{
			DispatchDeviceStatusChange(device, SensorStautusChangeType.Exits);
		}

		void IDeviceRangeListener.OnDeviceUpdate(Device device)
		{
			DispatchDeviceStatusChange(device, SensorStautusChangeType.Update);
		}
		
		void IDiscoveryListener.OnError(ScanError error)
		{
			// The callback is captured first because Stop nulls it, and the error still has to be
			// reported.
			var callback = _callback;
			Stop();
			callback?.OnScanError(error);
		}

		private void DispatchDeviceStatusChange(Device device, SensorStautusChangeType changeType)
		{
			if (FilterDevice(device))
			{
				// Only the first stored asset whose DeviceID matches the device name, ignoring
				// dashes and case, is updated.
				var assetContainingSensor = _assetMemoryStorage.Items?.FirstOrDefault(p => p.DeviceID.AreEqualIgnoreDashAndCaps(device.Name));
				if (assetContainingSensor != null)
				{
					var sensorRange = SensorDataUtils.GetSensorRangeFrom(device.SignalStrength);
					// Writes only when the range bucket from the signal strength differs from the
					// asset's current one.
					if (assetContainingSensor.SensorRange != sensorRange)
						assetContainingSensor.SensorRange = sensorRange;

				}

				_callback?.OnScanSensorStatusChanged(device, changeType);
			}
		}

        private bool FilterDevice(Device device)
        {
            // A null or empty requested list lets every device through. A device in the filter-out
            // list is excluded even when it is also requested.
            bool withinRequestList = (_parameters?.RequestedSensorIds?.Any() ?? false) ? _parameters.RequestedSensorIds.Any(p => device.Name.AreEqualIgnoreDashAndCaps(p)) : true;
			bool withinFilterOutList = (_parameters?.FilterOutSensorIds?.Any() ?? false) ? _parameters.FilterOutSensorIds.Any(p => device.Name.AreEqualIgnoreDashAndCaps(p)) : false;

            return withinRequestList && !withinFilterOutList;
		}

		public class Parameters
		{
            public IEnumerable<string> RequestedSensorIds { get; set; }

			public IEnumerable<string> FilterOutSensorIds { get; set; }

            public bool ShowMessages { get; set; }

            /// <summary>
            /// Defaults to true, so callers that want only fresh discoveries must turn it off.
            /// </summary>
            public bool UseNearbyCache { get; set; } = true;
		}

		public interface ICallback
		{
			void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType);
			void OnScanError(ScanError error);
		}
	}
}
