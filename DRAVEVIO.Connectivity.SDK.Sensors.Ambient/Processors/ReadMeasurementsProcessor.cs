using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors.Base;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors
{
    /// <summary>
    /// Processes device measurements command.
    /// </summary>
    internal class ReadMeasurementsProcessor : AmbientSensorProcessor<AmbientMeasurementsRequest, AmbientMeasurementsResponse, IReadMeasurementsListener>
    {
        /// <summary>
        /// Byte offsets in the raw service data. At least 22 bytes are needed, or ElementAt throws.
        /// </summary>
        private const int HumidityDataPosition = 20;
        private const int TemperatureDataPosition = 21;
        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<AmbientMeasurementsResponse> ExecuteAsync(AmbientMeasurementsRequest request)
        {
            var advertisementData = (Transporter.DeviceConnection?.Device?.DiscoveredDevice as IBleDevice)?.AdvertisementRecords?
                .FirstOrDefault(p => p.Type == Core.CommunicationTypes.Bluetooth.Contracts.Args.BleAdvertisementRecordType.ServiceData)?.Data;

            // Without service data an empty response is returned; nothing is read and Timestamp is
            // not set here.
            if (advertisementData != null)
            {
                var humidityData = advertisementData.ElementAt(HumidityDataPosition);
                var temperatureData = advertisementData.ElementAt(TemperatureDataPosition);
                return await Task.FromResult(new AmbientMeasurementsResponse
                {
                    Temperature = CalculateTemperatureCelcius(temperatureData),
                    Humidity = CalculateHumidityDec(humidityData),
                    Timestamp = DateTime.UtcNow
                });
            }
            else
                return new AmbientMeasurementsResponse();
        }

        /// <summary>
        /// Calculates Temperature value.
        /// </summary>
        /// <param name="temperatureData">input temperature data</param>
        /// <returns>calculates temperature value in Celsius</returns>
        private double CalculateTemperatureCelcius(byte temperatureData)
        {
            // The byte is treated as the high byte of a 16-bit raw value (×256) scaled over 65536,
            // so one step is 175.72/256 °C. Example: 128 gives 87.86 − 46.85 = 41.01 °C; the range
            // runs from −46.85 to about 128.18.
            return (175.72 * temperatureData * 256 / 65536) - 46.85;
        }

        /// <summary>
        /// Calculates humidity value.
        /// </summary>
        /// <param name="humidityData">input humidity data</param>
        /// <returns>calculated humidity value in %RH</returns>
        private double CalculateHumidityDec(byte humidityData)
        {
            // Same scaling for humidity, 125/256 %RH per step. Example: 128 gives 62.5 − 6 = 56.5
            // %RH; the range runs from −6 to about 118.5.
            return (125d * humidityData* 256 / 65536) - 6;
        }
    }
}
