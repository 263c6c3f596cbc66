/*
 * Byte codes for request direction (Write 0x00 or Read 0x01) and for the Eot flag.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal class HeaderParameters
    {
        internal const byte Write = 0x00;
        internal const byte Read = 0x01;

        internal const byte NotEot = 0x00;
        internal const byte Eot = 0x01;
    }
}
