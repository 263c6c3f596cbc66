using System;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Edwin.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions
{
    /// <summary>
    /// Every method first resolves the characteristic by prefix. A null result, or one missing
    /// ServiceId or CharacteristicId, counts as not found. With a null dispatcher, not-found and
    /// failed transfers are reported to no one.
    /// </summary>
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Creates listner using reference to delegate OnDataReceived and begins listening on the specified BT service and characteristic combination 
        /// </summary>
        /// <param name="transporter">BluetoothTransporter</param>
        /// <param name="characteristicPrefix">The prefix of characteristic ID</param>
        /// <param name="onDataReceived">Reference to delegate to invoke when data is arrived</param>
        /// <param name="dispatcher">Notified when the characteristic is not found</param>
        /// <returns></returns>
        public static async Task StartListeningAsync(this BluetoothTransporter transporter, string characteristicPrefix, OnDataReceivedHandler onDataReceived, IDataReceivedDispatcher dispatcher)
        {
            var profile = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);
            // profile is null when no characteristic ID matches the prefix.
            if (profile?.ServiceId != null && profile.CharacteristicId != null)
            {
                await transporter.StartListenCharacteristicAsync(profile, onDataReceived);
            }
            else
            {
                dispatcher?.CharacteristicNotFound();
            }
        }

        /// <summary>
        /// Stop specific profiles listening
        /// </summary>
        /// <param name="transporter">BluetoothTransporter</param>
        /// <param name="characteristicPrefix">The prefix of characteristic ID</param>
        /// <param name="dispatcher">Notified when the characteristic is not found</param>
        /// <returns></returns>
        public static async Task StopListeningAsync(this BluetoothTransporter transporter, string characteristicPrefix, IDataReceivedDispatcher dispatcher)
        {
            var profile = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);
            if (profile?.ServiceId != null && profile.CharacteristicId != null)
            {
                await transporter.StopListenCharacteristicAsync(profile, false);
            }
            else
            {
                dispatcher?.CharacteristicNotFound();
            }
        }

        /// <summary>
        /// Reads bytes data from Bluetooth device
        /// </summary>
        /// <param name="transporter">BluetoothTransporter</param>
        /// <param name="characteristicPrefix">The prefix of characteristic ID</param>
        /// <param name="onDataReceived">Reference to OnDataReceivedHandler</param>
        /// <param name="dispatcher">Notified when the characteristic is not found or permission is denied</param>
        /// <returns>Task object</returns>
        public static async Task ReadFromCharacteristicAsync(this BluetoothTransporter transporter, string characteristicPrefix, OnDataReceivedHandler onDataReceived, IDataReceivedDispatcher dispatcher)
        {
            var profile = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);
            if (profile?.ServiceId != null && profile.CharacteristicId != null)
            {
                // The callback always returns true once the handler, if any, has completed, so a
                // null onDataReceived still performs the read.
                var commResult = await transporter.ReadFromCharacteristicAsync(profile, async data =>
                {
                    if (onDataReceived != null)
                    {
                        await onDataReceived(data);
                    }

                    return true;
                });

                // Any false result from the read is reported as PermissionDenied, whatever the
                // actual cause.
                if (!commResult)
                {
                    dispatcher?.PermissionDenied();
                }
            }
            else
            {
                dispatcher?.CharacteristicNotFound();
            }
        }

        /// <summary>
        /// Writes bytes data to Bluetooth device
        /// </summary>
        /// <param name="transporter">BluetoothTransporter</param>
        /// <param name="characteristicPrefix">The prefix of characteristic ID</param>
        /// <param name="data">The bytes data that was sent to be transfered</param>
        /// <param name="successCallback">A wrapper method of OnResultReceivedHandler which return a bool flag</param>
        /// <param name="dispatcher">Notified when the characteristic is not found or permission is denied</param>
        /// <returns>A bool flag of writing result</returns>
        public static async Task<bool> WriteToCharacteristicAsync(this BluetoothTransporter transporter, string characteristicPrefix, byte[] data, OnResultReceivedHandler successCallback, IDataReceivedDispatcher dispatcher)
        {
            var profile = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);
            if (profile?.ServiceId != null && profile.CharacteristicId != null)
            {
                var commResult = await transporter.WriteToCharacteristicAsync(profile, data);
                // successCallback runs only after a successful write and is awaited before the
                // result is returned.
                if (commResult)
                {
                    if (successCallback != null)
                    {
                        await successCallback();
                    }
                }
                else
                {
                    dispatcher?.PermissionDenied();
                }

                return commResult;
            }
            else
            {
                dispatcher?.CharacteristicNotFound();
                // Callers get false both here and on a failed write; only the dispatcher tells the
                // two cases apart.
                return false;
            }
        }

        public static async Task<BluetoothAddress> FindCharacteristicAddressAsync(this BluetoothTransporter transporter, string characteristicPrefix)
        {
            var profileList = await transporter.GetBluetoothAddressesAsync();
            // The first match wins, in the order GetBluetoothAddressesAsync returns them.
            // StartsWith(string) is case-sensitive and culture-sensitive, and a null prefix throws
            // ArgumentNullException.
            return profileList.FirstOrDefault(p => p.CharacteristicId.ToString().StartsWith(characteristicPrefix));
        }
    }
}
