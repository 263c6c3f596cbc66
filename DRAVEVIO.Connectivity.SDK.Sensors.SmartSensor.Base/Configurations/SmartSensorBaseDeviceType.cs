/*
 * Singleton device type: the protected constructor limits creation to Instance and to subclasses,
 * and ID matches the config registration string.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations
{
    public class SmartSensorBaseDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new SmartSensorBaseDeviceType();

        protected SmartSensorBaseDeviceType()
        {
        }

        public override string ID { get; } = "SmartSensorBaseDeviceType";

        public override bool HasScanData => true;
    }
}
