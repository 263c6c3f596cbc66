/*
 * Builds the current trend measurement from the connected device's advertisement data instead of
 * reading a characteristic. It takes the first advertisement record of type 255 and drops its
 * leading manufacturer bytes. If the request has a hex key, it decrypts the rest, then decodes it
 * for the requested firmware version. When no such record exists or it is too short, an error
 * event is raised and the task completes with null.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadTrendCurrentProcessor : EdwinProcessor<EdwinTrendCurrentRequest, EdwinTrend,
        IReadTrendCurrentListener>
    {
        private const int ManufacturerIdLength = 2;
        /// <summary>
        /// Also the minimum record length accepted before slicing.
        /// </summary>
        private const int MeasurementDataLength = 26;

        public ReadTrendCurrentProcessor(Core.CommunicationTypes.Bluetooth.BluetoothTransporter transporter) : base(
            transporter)
        {
        }

        protected override Task<EdwinTrend> ExecuteAsync(EdwinTrendCurrentRequest request)
        {
            byte[] decryptionKey = null;

            // Without a key, the advertisement bytes are decoded as they are.
            if (request.DecryptionKey != null)
                decryptionKey = request.DecryptionKey.HexStringToByteArray();

            // Every step is null-conditional, so a missing connection, device or record, or a
            // device that is not a BLE device, all end as null here.
            var measurementData = (Transporter.DeviceConnection?.Device?.DiscoveredDevice as IBleDevice)?
                .AdvertisementRecords?
                .FirstOrDefault(p => (int) p.Type == 255)
                ?.Data;

            if (measurementData != null && measurementData.Length >= MeasurementDataLength)
            {
                // For example, a 28-byte record yields bytes 2 through 27, exactly 26 bytes.
                var data = measurementData
                    .Skip(ManufacturerIdLength).Take(MeasurementDataLength)
                    .ToArray();

                if (decryptionKey != null)
                {
                    data = EdwinDecryptor.DecryptEdwinAdvertisementData(data, decryptionKey);
                }

                var result = EdwinDecoder.BuildMeasurement(data, request.FirmwareVersion);

                return Task.FromResult(result);
            }
            else
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));

                return Task.FromResult<EdwinTrend>(null);
            }
        }
    }
}
