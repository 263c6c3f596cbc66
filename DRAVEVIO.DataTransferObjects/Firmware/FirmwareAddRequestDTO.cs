using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Adds version, properties and flashloader data to the inherited validate fields.
    /// firmwareVersion is required and limited to 20 characters.
    /// </summary>
    public class FirmwareAddRequestDTO : FirmwareValidateRequestDTO
    {
        /// <value> Firmware version (CODE)</value>
        [Required]
        [MaxLength(20)]
        public string firmwareVersion { get; set; }

        /// <value> Firmware Properties  List</value>
        public IList<FirmwarePropertyRequestDTO> firmwareProperties { get; set; }

        /// <value> Flashloader version </value>
        public string flashloaderVersion { get; set; }

        /// <value> Flashloader content (.bin) base64 </value>
        public string flashloaderContent { get; set; }

        /// <value> Minimum Firmware ID</value>
        public int? minimumFirmwareID { get; set; }
    }
}
