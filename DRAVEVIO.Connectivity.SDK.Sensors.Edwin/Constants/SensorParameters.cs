namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    /// <summary>
    /// Constants definitions for sensor parameters
    /// </summary>
    internal class SensorParameters
    {
        /// <summary>
        /// Length of nameplate
        /// </summary>
        internal const int NameplateSize = 128;

        /// <summary>
        /// Length of rtc time
        /// </summary>
        internal const int TimeSize = 4;

        /// <summary>
        /// Length of historic data
        /// </summary>
        internal const int HistoricalDataSize = 32;

        /// <summary>
        /// Length of sensor description
        /// </summary>
        internal const int SensorDescription= 64;

        /// <summary>
        /// Length of sensor address
        /// </summary>
        internal const int SensorAddress = 6;
                
        /// <summary>
        /// Length of firmware file size
        /// </summary>
        internal const int FirmwareFileSize = 4;

        /// <summary>
        /// Length of passkey size
        /// </summary>
        internal const int PassKey = 2;

        /// <summary>
        /// Length of aes key
        /// </summary>
        internal const int AesKeySize = 16;

        /// <summary>
        /// Length of raw data.
        /// </summary>
        internal const int RawDataSize = 16384;

        /// <summary>
        /// Length of raw data after 3.1.9
        /// </summary>
        internal const int RawDataSizeAfter3_1_9 = RawDataSize / 2 + 2;


        /// <summary>
        /// Length of raw data after 3.2.8
        /// </summary>
        internal const int RawDataSizeAfter3_2_8 = RawDataSize / 2 + 4;


        /// <summary>
        /// Gets length of raw data.
        /// </summary>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <returns></returns>
        internal static int GetRawDataSize(string firmwareVersion) => (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_8
            ? RawDataSizeAfter3_2_8
            : (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_1_9
                ? RawDataSizeAfter3_1_9
                : RawDataSize;
    }
}
