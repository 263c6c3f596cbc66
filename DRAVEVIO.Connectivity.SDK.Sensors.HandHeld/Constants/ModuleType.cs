namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    internal enum ModuleType : byte {
        Module0 = 0x00,
        Module1 = 0x01,
        Module2 = 0x02,
        /// <summary>
        /// M0 to M2 share values with Module0 to Module2, so ToString may print either name.
        /// </summary>
        M0 = Module0,
        M1 = Module1,
        M2 = Module2
    }
}
