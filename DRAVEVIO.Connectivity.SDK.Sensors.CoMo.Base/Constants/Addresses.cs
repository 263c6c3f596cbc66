/*
 * Builds the fixed Bluetooth endpoints that the sensor code writes to and listens on. Each
 * endpoint pairs a service with a written characteristic and a listened characteristic, both drawn
 * from Characteristics and Services. The fields are initialized in textual order the first time
 * the class is touched.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal static class Addresses
    {
        /// <summary>
        /// The argument order is service, then the written characteristic, then the listened one.
        /// TrendAddress, for example, writes TrendData but listens on RawData.
        /// </summary>
        private static BluetoothFullAddress Create(Guid serviceId, Guid writeCharecteristicId, Guid listenCharecteristicId)
            => new BluetoothFullAddress(serviceId, writeCharecteristicId, listenCharecteristicId);

        public static readonly BluetoothFullAddress DeviceConfigAddress = Create(Services.Configuration, Characteristics.DeviceConfig, Characteristics.Notification);
        public static readonly BluetoothFullAddress OperationalConfigAddress = Create(Services.Configuration, Characteristics.OperationalConfig, Characteristics.Notification);
        public static readonly BluetoothFullAddress TrendAddress = Create(Services.Data, Characteristics.TrendData, Characteristics.RawData);
        public static readonly BluetoothFullAddress RawAddress = Create(Services.Data, Characteristics.RawData, Characteristics.RawData);
        public static readonly BluetoothFullAddress AuthenticateAddress = Create(Services.Security, Characteristics.Authentication, Characteristics.Authentication);
        public static readonly BluetoothFullAddress DfuBootloaderAddress = Create(Services.Dfu, Characteristics.Buttonless, Characteristics.Buttonless);

        /// <summary>
        /// These two pairs cover the listen side of the config, trend and raw addresses. The
        /// authentication and DFU addresses listen on their own characteristics, which are not in
        /// this list.
        /// </summary>
        public static readonly BluetoothAddress[] ListenAddresses =
        {
            new BluetoothAddress(Services.Configuration, Characteristics.Notification),
            new BluetoothAddress(Services.Data, Characteristics.RawData),
        };
    }
}
