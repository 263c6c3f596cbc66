using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants {
	/// <summary>
	/// GATT service UUIDs built on the Bluetooth Base UUID; only the 16-bit short value differs.
	/// </summary>
	internal static class Services {
		public static readonly Guid Data = Guid.Parse ("00001111-0000-1000-8000-00805f9b34fb");
		public static readonly Guid Configuration = Guid.Parse ("0000aaaa-0000-1000-8000-00805f9b34fb");
		public static readonly Guid Dfu = Guid.Parse ("0000fe59-0000-1000-8000-00805f9b34fb");
		public static readonly Guid Security = Guid.Parse ("00005555-0000-1000-8000-00805f9b34fb");
	}
}
