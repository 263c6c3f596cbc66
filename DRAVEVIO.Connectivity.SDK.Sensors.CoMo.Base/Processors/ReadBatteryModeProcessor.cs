using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// The battery mode is advertised by the new (BD06) advertisement format, so no connection is needed.
    /// </summary>
    internal class ReadBatteryModeProcessor : CoMoProcessor<string, CoMoBatteryMode?, IReadBatteryModeListener>
    {
        public ReadBatteryModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Reads the advertisement cached on the discovered device. No request is sent to the
        /// sensor.
        /// </summary>
        protected override Task<CoMoBatteryMode?> ExecuteAsync(string data)
        {
            var device = Transporter.DeviceConnection.Device.DiscoveredDevice as IBleDevice;
            var manufacturerData = device?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data;

            CoMoBatteryMode? mode = null;
            // Devices using the old format give null and no listener event. Only a decoded mode is
            // dispatched.
            if (manufacturerData != null && CoMoSensorUtils.GetManufacturerId(manufacturerData) == SensorParameters.NewCompanyId)
            {
                var batteryMode = CoMoDecoder.DecodeBatteryMode(manufacturerData);
                Listeners.DispatchEvents(p => p.OnBatteryModeRead(batteryMode));
                mode = batteryMode;
            }

            return Task.FromResult(mode);
        }
    }
}
