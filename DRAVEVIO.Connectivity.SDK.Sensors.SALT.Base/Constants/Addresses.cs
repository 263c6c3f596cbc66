using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants
{
    /// <summary>
    /// The SALT serial service (Terminal I/O): data and credits, each way.
    /// </summary>
    internal static class Addresses
    {
        /// <summary>
        /// The service UUID has the Bluetooth base UUID form. The characteristics share a different
        /// base.
        /// </summary>
        public static readonly Guid ServiceId = Guid.Parse("0000fefb-0000-1000-8000-00805f9b34fb");
        public static readonly Guid TransmitDataId = Guid.Parse("00000001-0000-1000-8000-008025000000");
        public static readonly Guid ReceiveDataId = Guid.Parse("00000002-0000-1000-8000-008025000000");
        public static readonly Guid TransmitCreditsId = Guid.Parse("00000003-0000-1000-8000-008025000000");
        public static readonly Guid ReceiveCreditsId = Guid.Parse("00000004-0000-1000-8000-008025000000");

        /// <summary>
        /// There is no receive-data address. Incoming data arrives as notifications on
        /// ReceiveDataId, which TransmitDataFullAddress names as its notify characteristic.
        /// </summary>
        public static readonly BluetoothAddress TransmitDataAddress = new BluetoothAddress(ServiceId, TransmitDataId);
        /// <summary>
        /// GrantCreditIfNeededAsync writes the credits granted to the sensor here.
        /// </summary>
        public static readonly BluetoothAddress TransmitCreditsAddress = new BluetoothAddress(ServiceId, TransmitCreditsId);
        public static readonly BluetoothAddress ReceiveCreditsAddress = new BluetoothAddress(ServiceId, ReceiveCreditsId);

        public static readonly BluetoothFullAddress TransmitDataFullAddress =
            new BluetoothFullAddress(ServiceId, TransmitDataId, characteristicsIdNotify: ReceiveDataId);
    }
}
