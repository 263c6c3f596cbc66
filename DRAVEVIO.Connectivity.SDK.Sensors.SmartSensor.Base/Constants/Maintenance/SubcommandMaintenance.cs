namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Maintenance
{
    /// <summary>
    /// Subcommand of the Maintenance commands, correspond to the radio protocol (3 bits).
    /// </summary>
    internal class SubcommandMaintenance
    {
        /// <summary>
        /// OR-ing each value with 0x80 gives the HeaderMaintenance byte, for example 0x09 gives
        /// 0x89 for SpeedMagRMS.
        /// </summary>
        internal const byte Ack = 0x00;

        internal const byte Nack = 0x01;

        internal const byte FactoryReset = 0x02;

        internal const byte FlightMode = 0x03;

        internal const byte SensorTest = 0x04;

        internal const byte PowerSaving = 0x05;

        internal const byte SpeedMagRMS = 0x09;

        internal const byte SpeedSync = 0x0a;
    }
}
