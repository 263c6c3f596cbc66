/*
 * Singleton device type for Edwin sensors, identified by the string "EdwinDeviceType" and flagged
 * as having scan data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations
{
    public class EdwinDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new EdwinDeviceType();

        public override string ID { get; } = "EdwinDeviceType";

        private EdwinDeviceType() { }
        public override bool HasScanData => true;
    }
}
