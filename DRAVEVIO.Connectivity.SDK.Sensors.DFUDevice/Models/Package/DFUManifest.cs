using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Package
{
    /// <summary>
    /// Model class for Dfu manifest.
    /// </summary>
    internal class DFUManifest
    {
        /// <summary>
        /// Gets or sets the application component.
        /// </summary>
        [JsonProperty("application")]
        public DFUComponent Application { get; set; }

        /// <summary>
        /// On Softdevice only case this property represents Softdevice otherwise not used.
        /// </summary>
        [JsonProperty("softdevice")]
        public DFUComponent SoftDevice { get; set; }

        /// <summary>
        /// On bootloader only case this property represents Bootloader otherwise not used.
        /// </summary>
        [JsonProperty("bootloader")]
        public DFUComponent BootLoader { get; set; }

        /// <summary>
        /// On Softdevice and bootloader case this property represents both Bootloader and Softdevice.
        /// </summary>
        [JsonProperty("softdevice_bootloader")]
        public DFUComponent SoftDeviceAndBootloader { get; set; }
    }
}
