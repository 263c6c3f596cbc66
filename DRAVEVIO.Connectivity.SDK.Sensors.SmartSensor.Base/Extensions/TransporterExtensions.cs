/*
 * Binds BluetoothTransporter calls to the smart sensor's service and to its write and notify
 * characteristics through one shared address. Writes go to the write characteristic only. The two
 * listening variants write the data, then route every notification through the given dispatcher
 * together with the callback and the expected subcommand, and return the dispatcher's result to
 * the transporter. StopListenCharacteristicAsync ends listening on the notify side of the same
 * address.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions
{
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Built once and shared by every method, so writes and notifications all target the same
        /// service; the notify characteristic becomes ListenAddress.
        /// </summary>
        private static readonly BluetoothFullAddress _smartSensorAddress = new BluetoothFullAddress(
            serviceId: Constants.Constants.ServiceIdAlpwise,
            characteristicsId: Constants.Constants.CharacteristicIdWrite,
            characteristicsIdNotify: Constants.Constants.CharacteristicIdNotify
        );

        public static async Task<bool> WriteAsync(
            this BluetoothTransporter transporter,
            byte[] data
       )
        {
            return await transporter.WriteToCharacteristicAsync(_smartSensorAddress.WriteAddress, data);
        }

        public static async Task WriteAndListenSingleNotifyAsync(
            this BluetoothTransporter transporter,
            byte[] dataToWrite,
            OnDataReceivedHandler dataReceivedCallback,
            IDataReceivedDispatcher dispatcher,
            byte expectedSubCommand)
        {
            // The single-notify and until-completed variants differ only in the core transporter
            // method they delegate to.
            await transporter.WriteAndListenSingleNotifyAsync(_smartSensorAddress,
                dataToWrite,
                async receivedData =>
                {
                    return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback, expectedSubCommand);
                });
        }

        public static async Task WriteAndListenNotifyUntilCompletedAsync(
            this BluetoothTransporter transporter,
            byte[] dataToWrite,
            OnDataReceivedHandler dataReceivedCallback,
            IDataReceivedDispatcher dispatcher,
            byte expectedSubCommand)
        {
            await transporter.WriteAndListenNotifyUntilCompletedAsync(_smartSensorAddress,
                dataToWrite,
                async receivedData =>
                {
                    return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback, expectedSubCommand);
                });
        }

        public static async Task StopListenCharacteristicAsync(this BluetoothTransporter transporter)
        {
            await transporter.StopListenCharacteristicAsync(_smartSensorAddress.ListenAddress);
        }
    }
}
