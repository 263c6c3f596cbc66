using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Class <c>FirmwareValidateRequestDTO</c> models the firmware controller validate request attributes..
    /// </summary>
    public class FirmwareValidateRequestDTO : FirmwareBaseRequestDTO
    {
        /// <summary>
        /// required content
        /// </summary>
        [Required]
        public string firmwareContent { get; set; }

        /// <summary>
        /// required sensor type id
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }
    }
}
