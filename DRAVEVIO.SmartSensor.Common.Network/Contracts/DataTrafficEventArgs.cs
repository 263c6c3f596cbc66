/*
 * Holds optional download and upload sizes in bytes, each nullable.
 */
namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public class DataTrafficEventArgs
    {
        public long? DownloadSizeInBytes { get; set; }
        public long? UploadSizeInBytes { get; set; }
    }
}
