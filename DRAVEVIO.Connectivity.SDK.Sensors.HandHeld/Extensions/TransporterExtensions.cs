using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions {
    internal static class TransporterExtensions {
        /// <summary>
        /// Every exchange uses this one service, with its write and notify characteristics.
        /// </summary>
        private static readonly BluetoothFullAddress _handHeldSensorAddress = new BluetoothFullAddress(Services.ServiceId, Services.CharacteristicIdWrite, Services.CharacteristicIdNotify);

        /// <summary>
        /// Writes, then handles a single notification; each reply goes through the dispatcher
        /// before it reaches the callback.
        /// </summary>
        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher) {
            await transporter.WriteAndListenSingleNotifyAsync(_handHeldSensorAddress, dataToWrite, 
                async receivedData => { return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback); });
        }
        
        /// <summary>
        /// Same as the single-notify form, but keeps handling notifications until the transporter
        /// treats the exchange as completed.
        /// </summary>
        public static async Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher) {
            await transporter.WriteAndListenNotifyUntilCompletedAsync(_handHeldSensorAddress, dataToWrite, 
                async receivedData => { return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback); });
        }

        /// <summary>
        /// forceStop is passed on unchanged; false unless the caller asks for it.
        /// </summary>
        public static async Task StopListenCharacteristicAsync(this BluetoothTransporter transporter, bool forceStop = false) {
            await transporter.StopListenCharacteristicAsync(_handHeldSensorAddress.ListenAddress, forceStop);
        }

    }
}
