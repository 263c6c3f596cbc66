/*
 * Fixed byte whose one-byte length is given by Sizes.HeaderSize.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants
{
    internal static class Headers
    {
        internal const byte DFUCommand = 0x60;
    }
}
