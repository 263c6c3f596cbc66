/*
 * Lvdau subcommands: each is the low five bits of the HeaderLvdau value with the same name, for
 * example Start 0x21 & 0x1F = 0x01.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    /// <summary>
    /// Subcommands to differentiate the Lvdau packages.
    /// </summary>
    internal class SubcommandLvdau
    {
        internal const byte Start = 0x01;
        internal const byte Request = 0x02;
        internal const byte Response = 0x03;
        internal const byte Stop = 0x04;
        internal const byte DataReady = 0x05;
        internal const byte Error = 0x06;
    }
}
