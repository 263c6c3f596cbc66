using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    internal static class Services {
        public static readonly Guid ServiceId = Guid.Parse("c9aa7570-62aa-478e-bc92-e07ae9c91633");

        /// <summary>
        /// Write and notify characteristics use the Bluetooth base UUID with short ids fe80 and
        /// fe81.
        /// </summary>
        public static readonly Guid CharacteristicIdWrite = Guid.Parse("0000fe80-0000-1000-8000-00805f9b34fb");

        public static readonly Guid CharacteristicIdNotify = Guid.Parse("0000fe81-0000-1000-8000-00805f9b34fb");
    }
}
