using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations
{
    public class CoMoDeviceType : DeviceType
    {
        public override string ID { get; } = "CoMoDeviceType";
        public static readonly DeviceType Instance = new CoMoDeviceType();

        /// <summary>
        /// Protected so callers share Instance, while derived device types can still be
        /// constructed.
        /// </summary>
        protected CoMoDeviceType() { }

		/// <summary>
		/// Fixed to false unless a subclass overrides it.
		/// </summary>
		public override bool HasScanData {
			get { return false; }
		}

		public static class HardwareTypes {
			/// <summary>
			/// CoMo Light
			/// </summary>
			public const string StandardPerformance = "StandardPerformance";

			/// <summary>
			/// CoMo Base
			/// </summary>
			public const string HighPerformance = "HighPerformance";

			/// <summary>
			/// CoMo OG
			/// </summary>
			public const string OG = "OG";
		}
	}
}
