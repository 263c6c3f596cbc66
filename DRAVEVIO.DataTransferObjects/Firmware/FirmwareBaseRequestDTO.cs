using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// Base for edit requests and firmware responses. It holds only the changelog.
    /// </summary>
    public abstract class FirmwareBaseRequestDTO : BaseDTO
    {
        /// <value> Changelog of firmware release </value>
        public string firmwareChangeLog { get; set; }
    }
}
