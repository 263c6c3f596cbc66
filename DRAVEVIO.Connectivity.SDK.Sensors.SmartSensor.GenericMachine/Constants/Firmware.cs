namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Constants
{
    /// <summary>
    /// Constants related to Firmware versions.
    /// </summary>
    public class Firmware
    {
        /// <summary>
        /// 1.0 version
        /// </summary>
        public const string Version1_0 = "1.0";
        /// <summary>
        /// 1.2 version
        /// </summary>
        public const string Version1_2 = "1.2";
    }
}
