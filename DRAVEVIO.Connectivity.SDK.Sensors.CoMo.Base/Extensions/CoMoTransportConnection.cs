/*
 * Async callback given a header and payload, answering with Task<bool>.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal delegate Task<bool> OnDataReceivedHandler(byte[] header, byte[] payload);
}
