/*
 * Answers the read-configuration command from the device's cached BLE advertisement without a
 * request to the device. It passes one record of type byte 255 to
 * SmartHMIDecoder.DecodeConfiguration.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Processors
{
    /// <summary>
    /// Processor for reading Sensor configuration
    /// </summary>
    internal class ReadConfigurationProcessor : SmartHMIProcessor<object, SmartHMIConfiguration, ISmartHMIProcessorListener>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="ReadConfigurationProcessor"/> class.
        /// </summary>
        /// <param name="transporter">The transporter.</param>
        public ReadConfigurationProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <inheritdoc/>
        protected override Task<SmartHMIConfiguration> ExecuteAsync(object data)
        {
            // The ?. chain gives null when the connection, device, discovered device or record
            // list is missing, or when the device is not an IBleDevice. Among the type-255 records
            // the shortest is used, because the configuration decoder reads only the first five
            // bytes.
            BleAdvertisementRecord? configurationContent = (Transporter.DeviceConnection?.Device?.DiscoveredDevice as IBleDevice)?.AdvertisementRecords?.Where(p => (byte)p.Type == 255).OrderBy(p => p.Data.Length).FirstOrDefault();
            if (configurationContent != null)
            {
                return Task.FromResult(SmartHMIDecoder.DecodeConfiguration(configurationContent.Data));
            }

            // With no record, a NoData error goes out through ThrowErrorEvents and the task
            // completes with null.
            ThrowErrorEvents(new SmartHMIError(SmartHMIErrorType.NoData));
            return Task.FromResult<SmartHMIConfiguration>(null);
        }
    }
}
