namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Otau
{
    /// <summary>
    /// Subcommands for differentiating OTAU frame types. Correspond to radio protocol header's (6 bits)
    /// </summary>
    internal class SubcommandOtau
    {
        /// <summary>
        /// These values fit in Mask.Subcommand and OR with 0x40 to give HeaderOtau.
        /// </summary>
        internal const byte Init = 0x01;

        internal const byte Ack = 0x02;

        internal const byte Nack = 0x03;

        internal const byte Data = 0x04;

        internal const byte Verify = 0x05;

        internal const byte Update = 0x06;
    }
}
