/*
 * Describes the handheld device type through one shared instance, since the constructor is
 * private, with a fixed ID and scan data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations
{
    public class HandHeldDeviceType : DeviceType
    {
        private HandHeldDeviceType() { }
        public static readonly DeviceType Instance = new HandHeldDeviceType();
        public override string ID => "HandHeldDeviceType";
        public override bool HasScanData => true;
    }
}
