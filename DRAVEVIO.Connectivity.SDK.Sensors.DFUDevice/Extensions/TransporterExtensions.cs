/*
 * Adds overloads to BluetoothTransporter that route every received notification through an
 * IDataReceivedDispatcher instead of handling it inline. Each overload wraps the caller's
 * OnDataReceivedHandler in a lambda that passes the raw bytes and handler to the dispatcher. The
 * dispatcher's bool result is then handed back to the underlying transporter call, so the
 * dispatcher and handler together decide the value the transporter sees.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions
{
    internal static class TransporterExtensions
    {
        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            await transporter.WriteAndListenSingleNotifyAsync(address, dataToWrite, async (byte[] receivedData) =>
            {
                return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
            });
        }

        /// <summary>
        /// Same wrapping as above, applied to the transporter's until-completed variant.
        /// </summary>
        public static async Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            await transporter.WriteAndListenNotifyUntilCompletedAsync(address, dataToWrite, async (byte[] receivedData) =>
            {
                return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
            });
        }
    }
}
