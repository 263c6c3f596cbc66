/*
 * Callback that gets the bytes that were written and the bytes received back.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions
{
    internal delegate Task<bool> OnDataReceivedHandler(byte[] command, byte[] result);
}
