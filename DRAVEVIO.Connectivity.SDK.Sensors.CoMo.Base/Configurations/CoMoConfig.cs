using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations {
	/// <summary>
	/// The key is a plain string literal, so renaming the class or the device type does not change
	/// the registration key.
	/// </summary>
	[RegisterDeviceConfig ("CoMoDeviceType", typeof (CoMoConfig))]
	internal class CoMoConfig : DeviceConfig {
		/// <summary>
		/// Compared by exact string equality with the hex string built from the first complete 16-
		/// or 128-bit UUID list record.
		/// </summary>
		private const string ServiceUuid = "FD99";
		/// <summary>
		/// Matched against the first two bytes of manufacturer data. In this format the hardware
		/// variant is the whole byte at index 3.
		/// </summary>
		protected const string OldCompanyId = "99FD";
		/// <summary>
		/// Matched against the first two bytes of manufacturer data. In this format byte 2 must
		/// equal CoMoSensorTypeId, and the variant is a bit field taken from byte 4.
		/// </summary>
		protected const string NewCompanyId = "BD06";
		protected const byte CoMoSensorTypeId = 1;

		/// <summary>
		/// Old advertisement format
		/// </summary>
		protected const byte CoMoLightOld = 7;

		protected const byte CoMoBaseOld = 8;
		protected const byte CoMoOGOld = 9;

		/// <summary>
		/// New advertisement format
		/// </summary>
		protected const byte CoMoBaseNew = 1;

		/// <summary>
		/// New codes 1–4 and old codes 7–9 do not overlap, so one array can filter both formats.
		/// </summary>
		protected const byte CoMoLightNew = 2;
		protected const byte CoMoOGNew = 3;
		protected const byte CoMoTurboNew = 4;
		public const bool IsConnectionRequired = true;

		public override DeviceType DeviceType {
			get { return CoMoDeviceType.Instance; }
		}

		public override CommunicationType CommunicationType {
			get { return CommunicationType.BluetoothLE; }
		}

		public override bool IsPairingRequiredToCommunicate {
			get { return true; }
		}

		public override int? RequestedMtuSize {
			get { return 247; }
		}

		/// <summary>
		/// This filter is shared by both formats, and subclasses may override it. A listed value
		/// with no switch case below still resolves to null. CoMoTurboNew (4) is not listed, so a
		/// new-format variant of 4 is rejected here.
		/// </summary>
		protected virtual byte[] SupportedHardwareVariants
			=> new[] { CoMoLightOld, CoMoBaseOld, CoMoOGOld, CoMoLightNew, CoMoBaseNew, CoMoOGNew };

		/// <summary>
		/// Returns null for anything unrecognised. The hardware type is resolved twice, once inside
		/// the match check and once here.
		/// </summary>
		public override Device ResolveDeviceModel (object discoveredDevice)
		{
			if (!IsDeviceTypeMatching (discoveredDevice)) {
				return null;
			}

			// The match check already required a non-empty name, so the cast succeeded and
			// bleDevice is not null here.
			var bleDevice = discoveredDevice as IBleDevice;
			var hardwareType = ResolveHardwareType (bleDevice);

			if (hardwareType == null) {
				return null;
			}

			// The advertised name is used as the serial number.
			return Device.Create (bleDevice, DeviceType, GetSerialNumber (bleDevice), hardwareType);
		}

		/// <summary>
		/// The checks short-circuit in this order, so a nameless or unlisted device never reaches
		/// the hardware-type lookup.
		/// </summary>
		public override bool IsDeviceTypeMatching (object discoveredDevice)
		{
			var bleDevice = discoveredDevice as IBleDevice;
			var serviceClassUUID = GetServiceClassUUID (bleDevice);

			return serviceClassUUID.Equals (ServiceUuid)
			       && !string.IsNullOrEmpty (bleDevice?.Name)
			       && HasCoMoDeviceId (bleDevice)
			       && HasValidHardwareTypeData (bleDevice);
		}

		/// <summary>
		/// Only the new format is checked for a sensor-type byte. Old and unknown company IDs pass
		/// here and are rejected later by the hardware-type check.
		/// </summary>
		private bool HasCoMoDeviceId (IBleDevice bleDevice)
		{
			var companyId = GetManufacturerInfo (bleDevice);
			if (companyId == NewCompanyId) {
				// ElementAtOrDefault gives 0 when the record is shorter than three bytes and null
				// when there is no data. Both differ from 1, so the device is rejected.
				var comoDeviceId = bleDevice?.AdvertisementRecords
					?.FirstOrDefault (a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data
					?.ElementAtOrDefault (2);

				return comoDeviceId == CoMoSensorTypeId;
			}

			return true;
		}

		internal string GetSerialNumber (IBleDevice bleDevice)
		{
			return bleDevice.Name;
		}

		protected string GetManufacturerInfo (IBleDevice bleDevice)
		{
			// Only the first manufacturer-specific record is read, and no more than its first two
			// bytes.
			byte[] array = bleDevice?.AdvertisementRecords?.FirstOrDefault (a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data?.Take (2).ToArray ();
			return StringUtils.ByteArrayToString (array);
		}

		private string GetServiceClassUUID (IBleDevice bleDevice)
		{
			// The first record of either complete-UUID type wins. Incomplete UUID lists are
			// ignored, so a device advertising only those does not match.
			byte[] array = bleDevice?.AdvertisementRecords?.FirstOrDefault (
				                     a => a.Type == BleAdvertisementRecordType.UuidsComplete16Bit
				                          || a.Type == BleAdvertisementRecordType.UuidsComplete128Bit)?.Data;
			return StringUtils.ByteArrayToString (array);
		}

		private bool HasValidHardwareTypeData (IBleDevice bleDevice)
		{
			return ResolveHardwareType (bleDevice) != null;
		}

		/// <summary>
		/// For a short record, ElementAtOrDefault yields 0, which is not a supported variant, so
		/// the result is null.
		/// </summary>
		private string ResolveHardwareType (IBleDevice bleDevice)
		{
			var serviceData = bleDevice?.AdvertisementRecords?.FirstOrDefault (
				a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData);
			var manufacturerInfo = GetManufacturerInfo (bleDevice);

			byte? variant;

			if (manufacturerInfo.Equals (NewCompanyId)) {
				variant = serviceData?.Data?.ElementAtOrDefault (4);

				// An unsupported new-format variant falls through to the old-format check. That
				// check cannot match the same company ID, so it ends at null.
				if (variant != null) {
					var hardwareVariant = variant.Value.GetBitsValue (4, 4);
					if (SupportedHardwareVariants.Contains (hardwareVariant)) {
						switch (hardwareVariant) {
						// Light maps to StandardPerformance and Base to HighPerformance in both
						// formats. Keep the two switches in step.
						case CoMoLightNew:
							return CoMoDeviceType.HardwareTypes.StandardPerformance;
						case CoMoBaseNew:
							return CoMoDeviceType.HardwareTypes.HighPerformance;
						case CoMoOGNew:
							return CoMoDeviceType.HardwareTypes.OG;
						default:
							return null;
						}
					}
				}
			}

			if (manufacturerInfo.Equals (OldCompanyId)) {
				variant = serviceData?.Data?.ElementAtOrDefault (3);

				if (variant != null && SupportedHardwareVariants.Contains (variant.Value)) {
					switch (variant.Value) {
					case CoMoLightOld:
						return CoMoDeviceType.HardwareTypes.StandardPerformance;
					case CoMoBaseOld:
						return CoMoDeviceType.HardwareTypes.HighPerformance;
					case CoMoOGOld:
						return CoMoDeviceType.HardwareTypes.OG;
					default:
						return null;
					}
				}
			}

			return null;
		}
	}
}
