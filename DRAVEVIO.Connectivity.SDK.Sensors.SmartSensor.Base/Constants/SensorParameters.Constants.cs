namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// Internal to this assembly and shared by its processors.
    /// </summary>
    static class SensorParameters
    {
        /// <summary>
        /// Used when sensor sends reponse.
        /// To determine whether sensor sent format data or index of data (linux format)
        /// </summary>
        internal const int FormatHeaderBytes = 1;

        /// <summary>
        /// Password length is 16 bit on write methods and 15 bit on reply methods.
        /// </summary>
        internal const short DefaultPassword = 0;

        // All common sizes for device
        internal const int MacSize = 6;
        internal const int FirmwareSize = 15;
        internal const int RawMotorTrendSize = 18444;
        internal const int RawPumpTrendSize = 12296;
        internal const int SpeedSyncMACSize = 6;
        /// <summary>
        /// Only RawMagnetometerSize divides evenly by PacketSize (6144 / 16 = 384); 18444 / 16 =
        /// 1152.75.
        /// </summary>
        internal const int PacketSize = 16;
        internal const int RawMagnetometerSize = 6144;
    }
}
