namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Otau
{
    /// <summary>
    /// Headers of FOTA protocol. They assure the data exchange goes through the same protocol layer,
    /// to prevent command crossing while is being sent.
    /// </summary>
    internal class HeaderOtau
    {
        /// <summary>
        /// Each header is (HeaderCommand.Otau &lt;&lt; 5) | SubcommandOtau value, for example 0x41
        /// = 0b010_00001 for Init.
        /// </summary>
        public const byte Init = 0x41;
        public const byte Ack = 0x42;
        public const byte Nack = 0x43;
        public const byte Data = 0x44;
        public const byte Verify = 0x45;
        public const byte Update = 0x46;
    }
}
