/*
 * Response base that adds a firmware version code to the inherited changelog text.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareBaseResponseDTO : FirmwareBaseRequestDTO
    {
        /// <value> Firmware version (CODE)</value>
        public string firmwareVersion { get; set; }
    }
}
