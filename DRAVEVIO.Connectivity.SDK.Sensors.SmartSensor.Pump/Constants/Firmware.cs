namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants
{
    /// <summary>
    /// Helper class which contains the firmware version names
    /// </summary>
    public class Firmware
    {
        /// <summary>
        /// Firmware version 1.5
        /// </summary>
        public const string Version1_5 = "1.5";

        /// <summary>
        /// Firmware version 2.0
        /// </summary>
        public const string Version2_0 = "2.0";

        /// <summary>
        /// Firmware version 2.1
        /// </summary>
        public const string Version2_1 = "2.1";

        /// <summary>
        /// Firmware version 2.4
        /// </summary>
        public const string Version2_4 = "2.4";

        /// <summary>
        /// Firmware version 2.5
        /// </summary>
        public const string Version2_5 = "2.5";
    }
}
