using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations
{
    /// <summary>
    /// This class represents EcmDrive sensor device type.
    /// </summary>
    public class EcmDriveDeviceType : DeviceType
    {
        /// <summary>
        /// Gets the id of device type.
        /// </summary>
        public override string ID { get; } = "EcmDriveDeviceType";

        /// <summary>
        /// Prevents a default instance of the <see cref="EcmDriveDeviceType"/> class from being created.
        /// </summary>
        private EcmDriveDeviceType()
        {
        }

        /// <summary>
        /// Always false, so any check of HasScanData treats EcmDrive devices as having no scan
        /// data.
        /// </summary>
        public override bool HasScanData
        {
            get { return false; }
        }

        /// <summary>
        /// Gets singleton instance of the EcmDrive device type.
        /// </summary>
        public static readonly DeviceType Instance = new EcmDriveDeviceType();
    }
}
