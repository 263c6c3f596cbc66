using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions
{
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Sends every notification through the dispatcher. Frames split across notifications are
        /// joined and credits counted before dataReceivedCallback sees a complete command.
        /// </summary>
        public static Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeout = null)
        {
            return transporter.WriteAndListenNotifyUntilCompletedAsync(address, dataToWrite, receivedData => dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback), timeout);
        }
    }
}
