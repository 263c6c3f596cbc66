using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Package
{
    /// <summary>
    /// Model class of DFU manifest file.
    /// </summary>
    internal class DFUManifestFile
    {
        /// <summary>
        /// Gets or sets manifest file.
        /// </summary>
        [JsonProperty("manifest")]
        public DFUManifest Manifest { get; set; }
    }
}
