/*
 * Identifies SALT devices to the core SDK through one shared instance with a fixed ID, and names
 * the Star and Ultra hardware variants.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations
{
    public class SALTDeviceType : DeviceType
    {
        public override string ID { get; } = "SALTDeviceType";

        protected SALTDeviceType() : base()
        {

        }
        
        public override bool HasScanData => true;
        public static readonly DeviceType Instance = new SALTDeviceType();

        public static class HardwareTypes
        {
            public const string Ultra = "Ultra";
            public const string Star = "Star";
        }
    }
}
