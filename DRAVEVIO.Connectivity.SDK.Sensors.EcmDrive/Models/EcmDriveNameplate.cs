/*
 * Plain data holder for drive and motor nameplate values; ReadNameplateProcessor fills it by
 * decoding the collected nameplate bytes and passes it to its listeners.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public class EcmDriveNameplate
    {
        public string DriveId { get; set; }
        public string SoftwareVersion { get; set; }
        public byte PowerUnit { get; set; }
        public float PowerRating { get; set; }
        public string SerialNumber { get; set; }
        public int MotorRatedFrequency { get; set; }
        public int MotorRatedVoltage { get; set; }
        public float MotorRatedCurrent { get; set; }
        public int MotorRatedSpeed { get; set; }
        public string Descriptor { get; set; }
    }
}
