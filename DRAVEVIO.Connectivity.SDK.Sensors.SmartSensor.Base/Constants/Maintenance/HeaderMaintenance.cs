/*
 * Maintenance command code 0x04 shifted into the top three bits gives 0x80, which is OR'd with the
 * matching SubcommandMaintenance value, for example SpeedSync 0x80 | 0x0A = 0x8A.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Maintenance
{
    /// <summary>
    /// Headers to differentiate the standard maintenance commands.
    /// </summary>
    internal class HeaderMaintenance
    {
        internal const byte Ack = 0x80;
        internal const byte Nack = 0x81;
        internal const byte FactoryReset = 0x82;
        internal const byte FlightMode = 0x83;
        internal const byte SensorTest = 0x84;
        internal const byte PowerSaving = 0x85;
        internal const byte SpeedMagRMS = 0x89;
        internal const byte SpeedSync = 0x8A;
    }
}
