/*
 * Holds two fixed size limits: a file block size and a maximum payload.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants.Otau
{
    public class Otau
    {
        public const int FileBlockSize = 4096;
        public const byte MaxPayload = 128;
    }
}
