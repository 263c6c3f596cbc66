using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// A firmware response that also lists the values of its properties.
    /// </summary>
    public class FirmwareExtendedResponseDTO : FirmwareResponseDTO
    {
        /// <value> List of possible firmware properties</value>
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
    }
}
