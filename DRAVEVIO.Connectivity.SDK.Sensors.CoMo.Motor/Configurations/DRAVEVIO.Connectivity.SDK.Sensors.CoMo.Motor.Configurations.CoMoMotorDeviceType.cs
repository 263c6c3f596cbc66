/*
 * Single motor device type, identified by the same string ID that the configuration's registration
 * attribute uses.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    public class CoMoMotorDeviceType : CoMoDeviceType
    {
        public static readonly DeviceType Instance = new CoMoMotorDeviceType();

        public override string ID { get; } = "CoMoMotorDeviceType";

        private CoMoMotorDeviceType()
        {
        }
    }
}
