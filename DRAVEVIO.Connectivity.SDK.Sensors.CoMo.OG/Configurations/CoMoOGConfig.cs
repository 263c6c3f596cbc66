/*
 * Registers this configuration under the CoMoOG device type's name and links it to that type's
 * singleton. It lists two supported hardware variant bytes, in a new array on each read.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DeviceType = DRAVEVIO.Connectivity.SDK.Core.Model.DeviceType;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations
{
	[RegisterDeviceConfig(nameof(CoMoOGDeviceType), typeof(CoMoOGConfig))]
	internal class CoMoOGConfig : CoMoConfig
	{
		public override DeviceType DeviceType => CoMoOGDeviceType.Instance;
		protected override byte[] SupportedHardwareVariants => new byte[] { 0x9, 0x3 };
	}
}
