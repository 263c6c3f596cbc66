/*
 * Wraps BluetoothTransporter calls so that each write, notification listen and stop-listen targets
 * the single service and characteristic pair built from Constants. WriteAndListenSingleNotifyAsync
 * sends each received notification to the dispatcher along with the expected command bytes, so the
 * dispatcher can compare the reply with the command that was sent before the handler runs.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions
{
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Built once and shared by all three helpers, which take its write address, listen address
        /// or the whole pair from it.
        /// </summary>
        private static readonly BluetoothFullAddress _ecmAddress = new BluetoothFullAddress(Constants.Constants.ServiceId, Constants.Constants.CharacteristicId);

        public static async Task<bool> WriteAsync(this BluetoothTransporter transporter, byte[] data)
        {
            return await transporter.WriteToCharacteristicAsync(_ecmAddress.WriteAddress, data);
        }

        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, byte[] expectedCommand)
        {
            await transporter.WriteAndListenSingleNotifyAsync(
                _ecmAddress,
                dataToWrite,
                async receivedData => await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback, expectedCommand));
        }

        public static async Task StopListenCharacteristicAsync(this BluetoothTransporter transporter)
        {
            await transporter.StopListenCharacteristicAsync(_ecmAddress.ListenAddress, false);
        }
    }
}
