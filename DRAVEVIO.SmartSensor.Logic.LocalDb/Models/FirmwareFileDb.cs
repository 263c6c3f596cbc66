/*
 * Holds the firmware and flashloader contents as text per FirmwareId; no relationship attribute
 * links it to FirmwareDetailsDb.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareFileDb")]
    public class FirmwareFileDb
    {
        [PrimaryKey]
        public int FirmwareId { get; set; }

        public string FileName { get; set; }

        public string FirmwareContent { get; set; }

        public string FlashloaderVersion { get; set; }

        public string FlashloaderContent { get; set; }
    }
}
