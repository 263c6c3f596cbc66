namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// Smart Sensor tag configuration.
    /// </summary>
    public class SmartSensorTagConfig
    {
        /// <summary>
        /// Program the Magnetometer reporting on X-Y axis.
        /// </summary>
        public byte MagRepXY { get; set; }

        /// <summary>
        /// Program the magnetometer reporting on Z-axis.
        /// </summary>
        public byte MagRepZ { get; set; }

        /// <summary>
        /// Enable the magnetometer RMS interrupt threshold for X axis.
        /// </summary>
        public byte MagRmsThX { get; set; }

        /// <summary>
        /// Enable the magnetometer RMS interrupt threshold for Y axis.
        /// </summary>
        public byte MagRmsThY { get; set; }

        /// <summary>
        /// Enable the magnetometer RMS interrupt threshold for Z axis.
        /// </summary>
        public byte MagRmsThZ { get; set; }

        /// <summary>
        /// Program the start/stop threshold for magnetometer z-axis zero-crossing counter.
        /// </summary>
        public byte MagZcStartStop { get; set; }

        /// <summary>
        /// The accelerometer sampling frequancy.
        /// </summary>
        public byte AccSampFreq { get; set; }

        /// <summary>
        /// The accelerometer sampling range.
        /// </summary>
        public byte AccSampRange { get; set; }

        /// <summary>
        /// BLE advertising interval in Milliseconds.
        /// </summary>
        public short BleAdvInterval { get; set; }

        /// <summary>
        /// BLE LEDs on aggressively, 04 is off.
        /// </summary>
        public byte BleLedEn { get; set; }

        /// <summary>
        /// BLE mode: BLE_AUTO_ON_OFF = 0 / BLE_ALWAYS_ON = 1 / BLE_ALWAYS_OFF = 2.
        /// </summary>
        public byte BleMode { get; set; }

        /// <summary>
        /// Once BLE switched ON, the Advertisement will remain on. Value in mili-seconds.
        /// </summary>
        public short BleOnTime { get; set; }

        /// <summary>
        /// Once BLE switched OFF, the Advertisement will remain off. Value in mili-seconds.
        /// </summary>
        public short BleOffTime { get; set; }

        /// <summary>
        /// Trend Data Interrupt interval settings. Default is 1 hour for Fan and Pump machines.
        /// Choosen from a combo: 1 = 10 seconds, 1c2 = 300 secs, E10 = 3600 secs, 5460 = Never.
        /// </summary>
        public ushort TrendInterval { get; set; }

        /// <summary>
        /// Switch the LEDs On and Off 0 = Off and 1 = On.
        /// </summary>
        public byte DbgLed { get; set; }

        /// <summary>
        /// Uptime counter vum, store how many hours tag was running since power on.
        /// </summary>
        public short TagUptimeCount { get; set; }

        /// <summary>
        /// Lifetime counter vuc, stores how many hours tag was running. 1 LSB = 1 hour store flash every hour.
        /// </summary>
        public short TagLifetimeCount { get; set; }

        /// <summary>
        /// CRC for Smart Sensor Tag's non volatile configuration and command parameters.
        /// </summary>
        public ushort Crc { get; set; }
    }
}
