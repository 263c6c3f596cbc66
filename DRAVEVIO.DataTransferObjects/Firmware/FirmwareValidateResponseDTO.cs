using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Class <c>FirmwareValidateResponseDTO</c> models the firmware controller validate response attributes.
    /// Inherits from FirmwareBaseResponseDTO
    /// </summary>
    public class FirmwareValidateResponseDTO : FirmwareBaseResponseDTO
    {
        /// <summary>
        /// file validation result
        /// </summary>
        public bool isValid { get; set; }

        /// <summary>
        /// file firmware properties
        /// </summary>
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }

        /// <summary>
        /// is validation done at upload
        /// </summary>
        public bool isValidationRequired { get; set; }
    }
}
