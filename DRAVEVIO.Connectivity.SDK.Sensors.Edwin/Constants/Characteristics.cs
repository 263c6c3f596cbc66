namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    /// <summary>
    /// Values are ID prefixes, not full IDs. FindCharacteristicAddressAsync takes the first
    /// characteristic whose ID string starts with one of these values, using a case-sensitive
    /// comparison. Keep the hex letters in the same casing as that string, and make sure no prefix
    /// is also the start of another characteristic on the sensor. The 00002aXX values are standard
    /// GATT revision and manufacturer-name characteristics.
    /// </summary>
    internal static class Characteristics
    {
        /// <summary>
        /// Sensor N Nameplate (128 bytes)
        /// </summary>
        public static readonly string Nameplate = @"00001524";

        /// <summary>
        /// Historical measurement data (32 bytes)
        /// </summary>
        public static readonly string HistoricalData = @"00001525";

        /// <summary>
        /// Time series data (time: 4 bytes, data: 20 bytes)
        /// </summary>
        public static readonly string Timeseries = @"00001526";

        /// <summary>
        /// RTC clock (4 bytes)
        /// </summary>
        public static readonly string RealTimeClock = @"00001527";

        /// <summary>
        /// Update firmware：Sensor N.N file total package, every package - 4 bytes
        /// </summary>
        public static readonly string UpdateFirmwareSetSize = @"00001528";

        /// <summary>
        /// Update firmware: When the sensors confirmed that all the packages are received, all the data are written to firmware chip
        /// </summary>
        public static readonly string UpdateFirmwareSendData = @"00001529";

        /// <summary>
        /// Self-test
        /// </summary>
        public static readonly string SelfTest = @"00001530";

        /// <summary>
        /// Authentication SN
        /// </summary>
        public static readonly string Authentication = @"00001531";

        /// <summary>
        /// Sensor settings
        /// </summary>
        public static readonly string Settings = @"00001532";

        ////   Some standard Bluetooth Gatt Server Charateristics.

        /// <summary>
        /// Fireware version info file
        /// </summary>
        public static readonly string FirmwareRevision = @"00002a26";

        /// <summary>
        /// Hardware version info file
        /// </summary>
        public static readonly string HardwareRevision = @"00002a27";

        /// <summary>
        /// Manufacturer name
        /// </summary>
        public static readonly string ManufacturerName = @"00002a29";
    }

}
