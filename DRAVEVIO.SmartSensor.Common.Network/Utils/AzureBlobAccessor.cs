using System.Net.Http;
using System.Threading.Tasks;
using Manager = DRAVEVIO.SmartSensor.Common.Network.NetworkManager.NetworkManager;

namespace DRAVEVIO.SmartSensor.Common.Network.Utils
{
    /// <summary>
    /// Downloads files kept in blob storage (asset pictures, broadcast PDFs); the cloud serves them under its own address.
    /// </summary>
    public class AzureBlobAccessor
    {
        /// <summary>
        /// One HttpClient is shared by all downloads. It has no session handler, so requests carry
        /// no Authorization header.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        public static AzureBlobAccessor Instance { get; } = new AzureBlobAccessor();

        public Task<byte[]> GetFileAsync(string blobUrl)
        {
            // A non-success status makes GetByteArrayAsync throw HttpRequestException.
            return _client.GetByteArrayAsync(Manager.GetFileAddress(blobUrl));
        }
    }
}
