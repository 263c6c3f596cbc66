namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Constants
{
    /// <summary>
    /// Class of the SMART HMI Constants
    /// </summary>
    internal static class SmartHMIConstants
    {
        /// <summary>
        /// The SMART HMI device manufacturer id
        /// </summary>
        public const ushort SmartHMIManufacturerId = 1725;     // 0x06BD

        /// <summary>
        /// The SMART HMI device name prefix
        /// </summary>
        public const string SmartHMINamePrefix = "DRAVEVIO-";

        /// <summary>
        /// The SMART HMI device identifier
        /// </summary>
        public const byte SmartHMIDeviceIdentifierOld = 0x4D;

        /// <summary>
        /// The SMART HMI device identifier
        /// </summary>
        public const byte SmartHMIDeviceIdentifier = 0x04;

        /// <summary>
        /// The SMART HMI Identification data length
        /// </summary>
        public const int SmartHMIIdentificationDataLength = 0x05;

        /// <summary>
        /// SMART HMI measurement data length
        /// </summary>
        public const int SmartHMIMeasurementDataLength = 0x1d;

        /// <summary>
        /// The Active Diagnostics length
        /// </summary>
        public const int ActiveDiagnosticsLength = 0x4;

        /// <summary>
        /// Header length
        /// </summary>
        // Partial advertisement data carries 2 bytes of header, starting with integer 0
        // Length: 0,1
        public const int HeaderSize = 0x2;
    }
}
