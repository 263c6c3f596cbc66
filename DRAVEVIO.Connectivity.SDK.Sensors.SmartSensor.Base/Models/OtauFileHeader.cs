/*
 * Mutable holder for OTAU firmware file header fields; each property has a public setter, and
 * nothing here validates the values.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public class OtauFileHeader
    {
        public string FirmwareVersion { get; set; }

        public byte EraseOptions { get; set; }

        public byte ApplicationType { get; set; }

        public long Timestamp { get; set; }

        public int ImageSize { get; set; }

        public int HeaderSize { get; set; }
    }
}
