using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Package
{
    /// <summary>
    /// Model for Dfu component.
    /// </summary>
    internal class DFUComponent
    {
        /// <summary>
        /// Gets or sets application binary.
        /// </summary>
        [JsonProperty("bin_file")]
        public string BinFile { get; set; }

        /// <summary>
        /// Gets or sets init file.
        /// </summary>
        [JsonProperty("dat_file")]
        public string DatFile { get; set; }
    }
}
