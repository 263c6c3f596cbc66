/*
 * Downloads the raw bytes of a file whose full address NetworkManager builds from the given one.
 */
using System.Net;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Utils
{
    internal static class WebClientUtils
    {
        public static async Task<byte[]> GetContentAsync(string address)
        {
            using (var client = new WebClient())
            {
                // The await sits inside the using block, so the client is disposed only after the
                // download completes.
                return await client.DownloadDataTaskAsync(NetworkManager.NetworkManager.GetFileAddress(address));
            }
        }
    }
}
