/*
 * Sends a records-search request for a timestamp to the drive over Bluetooth and turns the single
 * reply notification into a record count. ExecuteAsync writes the request and awaits the
 * transporter. The OnDataReceivedAsync callback decodes the count into _recordsCount and notifies
 * listeners, and ExecuteAsync then returns that field.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class ReadMeasurementsNumberProcessor : EcmDriveProcessor<uint, int, IReadMeasurementsNumberListener>
    {
        /// <summary>
        /// Set by the callback and read after the await; it keeps its value across calls on the
        /// same instance.
        /// </summary>
        private int _recordsCount;

        public ReadMeasurementsNumberProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<int> ExecuteAsync(uint timestamp)
        {
            var sendData = EcmDriveRequestFactory.BuildSearchDataRecordsRequest(timestamp);
            await Transporter.WriteAndListenSingleNotifyAsync(
                sendData,
                OnDataReceivedAsync,
                this,
                CommandsConstants.ReadMeasurementsNumberCommand);
            return _recordsCount;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Reads four ASCII hex characters after the five-byte reply header, so a payload of
            // "001A" gives 26.
            _recordsCount =  EcmDriveDecoder.DecodeRecordsCount(data);
            Listeners.DispatchEvents( p => p.OnMeasurementsNumberRead(_recordsCount));

            return await Task.FromResult(false);
        }
    }
}
