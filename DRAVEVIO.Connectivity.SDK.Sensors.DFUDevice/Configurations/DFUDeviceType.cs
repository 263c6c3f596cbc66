/*
 * Singleton device type whose ID, the class name, equals the key the config registers under.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Configurations
{
    public class DFUDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new DFUDeviceType();

        private DFUDeviceType(){}
        
        public override string ID { get; } = nameof(DFUDeviceType);
        public override bool HasScanData => false;
    }
}
