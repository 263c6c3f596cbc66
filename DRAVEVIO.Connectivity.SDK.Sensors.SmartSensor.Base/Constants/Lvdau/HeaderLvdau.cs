namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    /// <summary>
    /// Headers to differentiate the notification packages from the command packages in Lvdau.
    /// </summary>
    internal class HeaderLvdau
    {
        /// <summary>
        /// Each header is (HeaderCommand.Lvdau &lt;&lt; 5) | SubcommandLvdau value, for example
        /// 0x25 = 0b001_00101 for DataReady.
        /// </summary>
        internal const byte Start = 0x21;
        internal const byte Request = 0x22;
        internal const byte Response = 0x23;
        internal const byte Stop = 0x24;
        internal const byte DataReady = 0x25;
        internal const byte Error = 0x26;
    }
}
