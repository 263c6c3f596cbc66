/*
 * Byte lengths of the header and command fields in a message.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal static class Sizes
    {
        internal const int HeaderSize = 1;
        internal const int CommandSize = 2;
    }
}
