/*
 * A singleton device type: the private constructor leaves Instance as the only object, and its ID
 * is the class name used as the config registration key.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations
{
	public class CoMoOGDeviceType : CoMoDeviceType
	{
		public override string ID { get; } = nameof(CoMoOGDeviceType);

		private CoMoOGDeviceType() { }

		public static readonly Core.Model.DeviceType Instance = new CoMoOGDeviceType();
	}
}
