/*
 * Answers the read-measurements command from the cached BLE advertisement. It mirrors
 * ReadConfigurationProcessor except that it picks the longest type-255 record and uses
 * SmartHMIDecoder.DecodeMeasurement.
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
    /// Processor for reading Sensor measurements
    /// </summary>
    internal class ReadMeasurementsProcessor : SmartHMIProcessor<object, SmartHMIMeasurementsResponse, ISmartHMIProcessorListener>
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="ReadMeasurementsProcessor"/> class.
        /// </summary>
        /// <param name="transporter">The transporter.</param>
        public ReadMeasurementsProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <inheritdoc/>
        protected override Task<SmartHMIMeasurementsResponse> ExecuteAsync(object data)
        {
            // OrderByDescending takes the longest record, since DecodeMeasurement reads a fixed
            // block counted back from the end of the array. The ?. chain gives null when any link
            // is missing or the IBleDevice cast fails.
            BleAdvertisementRecord? configurationContent = (Transporter.DeviceConnection?.Device?.DiscoveredDevice as IBleDevice)?.AdvertisementRecords?.Where(p => (byte)p.Type == 255).OrderByDescending(p => p.Data.Length).FirstOrDefault();
            if (configurationContent != null)
            {
                return Task.FromResult(SmartHMIDecoder.DecodeMeasurement(configurationContent.Data));
            }

            // With no record, a NoData error goes out through ThrowErrorEvents and the task
            // completes with null, so callers must check the result.
            ThrowErrorEvents(new SmartHMIError(SmartHMIErrorType.NoData));
            return Task.FromResult<SmartHMIMeasurementsResponse>(null);
        }
    }
}
