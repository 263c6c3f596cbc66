/*
 * Turns little-endian payloads read from the sensor into models: nameplate, self-test counters,
 * security data, trend measurements, raw time series and settings, plus plain text fields. Each
 * Build method reads fields strictly in sequence with BinaryReaderExt, so field order and width
 * must match the sensor's layout exactly, and for nameplate and settings EdwinEncoder's write
 * order. Several layouts depend on the firmware version string, cast to EdwinVersion and compared
 * with FirmwareVersions thresholds. Where a null version is allowed, the optional blocks are
 * skipped and the oldest layout is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
	internal static class EdwinDecoder
	{
		/// <summary>
		/// Layout: eight uint32s (32 bytes), a 64-byte string, four uint32s (16), two floats (8), a
		/// 6-byte address and an int16 index, 128 bytes in all.
		/// </summary>
		internal static EdwinNameplate BuildNameplate(byte[] data)
		{
			var nameplate = new EdwinNameplate();
			using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndianRule))
			{
				nameplate.NameplateModificationTimestamp = reader.ReadUInt32();
				nameplate.SensorManufacturingTimestamp = reader.ReadUInt32();
				nameplate.SensorRegistrationTimestamp = reader.ReadUInt32();
				nameplate.SensorActivationTimestamp = reader.ReadUInt32();
				nameplate.SensorSerialNumber = reader.ReadUInt32();
				nameplate.Reserved = reader.ReadUInt32();
				nameplate.SensorPartNumber = reader.ReadUInt32();
				nameplate.SensorReplacedSerialNumber = reader.ReadUInt32();
				nameplate.SensorDescription = reader.ReadString(64);
				nameplate.BearingManufacturingTimestamp = reader.ReadUInt32();
				nameplate.BearingSerialNumber = reader.ReadUInt32();
				nameplate.BearingPartNumber = reader.ReadUInt32();
				nameplate.BearingNominalSpeed = reader.ReadUInt32();
				nameplate.LocationLongitude = reader.ReadSingle();
				nameplate.LocationLatitude = reader.ReadSingle();
				nameplate.SensorAddress = DecodeSensorAddress(reader.ReadBytes(6));
				nameplate.Index = reader.ReadInt16();
			}
			return nameplate;
		}

		internal static EdwinSelfTestData BuildSelfTest(byte[] data, string firmwareVersion = null)
		{
			var selfTestData = new EdwinSelfTestData();
			using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndianRule))
			{
				selfTestData.Index = reader.ReadUInt16();
				selfTestData.Timestamp = reader.ReadUInt32();
				selfTestData.NumberOfVibraionsFailedReadings = reader.ReadUInt32();
				selfTestData.NumberOfVibrationsSuccessfulReadings = reader.ReadUInt32();

				// The fifth 4-byte slot changes meaning: from 3.2.8 it counts brownout resets,
				// before that vibration timeouts.
				if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_8)
				{
					selfTestData.NumberOfBrownoutResets = reader.ReadUInt32();
				}
				else
				{
					selfTestData.NumberOfVibrationsTimeoutReadings = reader.ReadUInt32();
				}

				selfTestData.NumberOfTemperatureSuccessfulReadings = reader.ReadUInt32();
				selfTestData.NumberOfTemperatureFailedReadings = reader.ReadUInt32();
				selfTestData.NumberOfTemperatureTimeoutReadings = reader.ReadUInt32();
				selfTestData.NumberOfActivations = reader.ReadUInt32();
				selfTestData.NumberOfFirmwareSuccessfulUpdates = reader.ReadUInt32();
				selfTestData.NumberOfFirmwareStartedUpdates = reader.ReadUInt32();
				selfTestData.NumberOfBroadcastedAdvertisingPackets = reader.ReadUInt32();
				selfTestData.NumberOfReadBytes = reader.ReadUInt32();
				selfTestData.NumberOfWrittenBytes = reader.ReadUInt32();
				selfTestData.NumberOfReadHistorical = reader.ReadUInt32();
				selfTestData.NumberOfReadTimeseries = reader.ReadUInt32();
				selfTestData.MaxTemperature = reader.ReadUInt32();
				selfTestData.MaxTemperatureTimestamp = reader.ReadUInt32();
				selfTestData.TempRangeLess50 = reader.ReadUInt32();
				selfTestData.TempRange50_65 = reader.ReadUInt32();
				selfTestData.TempRangeOver65 = reader.ReadUInt32();

				// Later firmware appends blocks at the end, so these checks run in ascending
				// version order and each adds its fields only when present.
				if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_01_09_1)
				{
					selfTestData.NumConnections = reader.ReadUInt32();
				}

				if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_4)
				{
					selfTestData.PreviousBootedFWVersion = reader.ReadString(8);
					selfTestData.LastMeasurementIndex = reader.ReadUInt32();
				}

				if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_8)
				{
					selfTestData.LastResetReason = reader.ReadByte();
					selfTestData.BrownoutOccured = reader.ReadByte();
					selfTestData.FirstRegistrationTimestamp = reader.ReadUInt32();
					selfTestData.RemainingEnergy = reader.ReadDouble();
					selfTestData.InitialEnergy = reader.ReadDouble();
				}
			}
			return selfTestData;
		}

		/// <summary>
		/// A 2-byte passkey followed by a 16-byte AES key; AuthenticateProcessor compares PassKey
		/// with the value it wrote.
		/// </summary>
		internal static EdwinSecurityData BuildSecurityData(byte[] data)
		{
			var securityData = new EdwinSecurityData();
			using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndianRule))
			{
				securityData.PassKey = reader.ReadUInt16();
				securityData.AesKey = reader.ReadBytes(16);
			}

			return securityData;
		}

		internal static string BuildHardwareRevision(byte[] data)
		{
			return data.ToSanitizedString();
		}

		internal static string BuildManufacturerName(byte[] data)
		{
			return data.ToSanitizedString();
		}

		/// <summary>
		/// Keeps only the text before the first underscore, so "x_y" yields "x"; text with no
		/// underscore is returned whole.
		/// </summary>
		internal static string BuildFirmwareRevision(byte[] data)
		{
			return data.ToSanitizedString().Split('_').First();
		}

		internal static int BuildCurrentPayloadPosition(byte[] data)
		{
			return data.ToInt32();
		}

		/// <summary>
		/// The address arrives reversed: bytes 01 02 03 04 05 06 become 06-05-04-03-02-01 via
		/// BitConverter, then 06:05:04:03:02:01.
		/// </summary>
		private static string DecodeSensorAddress(byte[] data)
		{
			var reversedAddress = data.GetReversedBytes();
			var stringAddress = BitConverter.ToString(reversedAddress);
			return stringAddress?.Replace("-", ":");
		}

		/// <summary>
		/// Raw integers are scaled to physical values by fixed divisors, and the field order
		/// depends on whether the firmware is at least 2019_04_03_2.
		/// </summary>
		internal static EdwinTrend BuildMeasurement(byte[] data, string firmwareVersion = null)
		{
			var trend = new EdwinTrend();
			using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndianRule))
			{
				trend.Timestamp = reader.ReadUInt32();
				// Newer firmware widens the measurement index from 16 to 32 bits, which shifts
				// every later offset by two bytes.
				if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
				{
					trend.Idx = reader.ReadUInt32();
				}
				else
				{
					trend.Idx = reader.ReadUInt16();
				}
				// Fixed point with 2048 per unit, so a raw value of 1024 gives 0.5.
				trend.AccRMS = reader.ReadInt16()/2048f;
				if (firmwareVersion != null && (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
				{
					// Thousandths, so a raw value of 1500 gives 1.5; VelRMS below is read unsigned
					// from 3.2.4 and signed before.
					trend.Peak = reader.ReadUInt16()/1000f;
					trend.VelRMS = (EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_4
						? reader.ReadUInt16()/1000f
						: reader.ReadInt16()/1000f;
					trend.IndexInnerRace = reader.ReadByte();
					trend.IndexOuterRace = reader.ReadByte();
					trend.IndexRollerRace = reader.ReadByte();
					if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_8)
					{
						// Bit 7 flags a brownout and the low seven bits hold the percentage, so
						// 228 (0xE4) gives 100 percent with a brownout.
						var batteryPercentageBits = reader.ReadByte();
						trend.BatteryPercentage = (byte)(batteryPercentageBits & ~(byte)128);
						trend.BrownoutDetected = batteryPercentageBits.GetBitValue(7) == 0 ? false : true;
					}
					else
					{
						trend.IndexCageRace = reader.ReadByte();
					}
					// Fixed point with 256 per unit, so a raw value of 768 gives 3.0.
					trend.Kurtosis = reader.ReadInt16()/256f;
					trend.Skewness = reader.ReadInt16()/256f;
					trend.TemperatureBottom = reader.ReadSByte();
					trend.BearingFlags = reader.ReadByte();
				}
				else
				{
					trend.Kurtosis = reader.ReadInt16()/256f;
					trend.Skewness = reader.ReadInt16()/256f;
					trend.Peak = reader.ReadInt16()/2048f;
					trend.FormFactor = reader.ReadInt16()/256f;
					trend.TemperatureTop = reader.ReadSByte();
					trend.TemperatureBottom = reader.ReadSByte();
					trend.TemperatureMcu = reader.ReadSByte();
					trend.BearingFlags = reader.ReadByte();
					trend.IndexInnerRace = reader.ReadByte();
					trend.IndexOuterRace = reader.ReadByte();
					trend.IndexRollerRace = reader.ReadByte();
					trend.IndexCageRace = reader.ReadByte();
				}
				// Both layouts fill BearingFlags, so the over-range flag always comes from its bit
				// 7.
				trend.VibrationOverRange = ((byte)trend.BearingFlags).GetBitValue(7);
			}

			return trend;
		}

		/// <summary>
		/// Reads data.Length / 2 signed 16-bit samples; an odd trailing byte is ignored, and an
		/// empty array gives an empty list.
		/// </summary>
		internal static List<short> BuildTimeSeries(byte[] data)
		{
			var result = new List<short>();
			using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndianRule))
			{
				for (var i = 0; i < data.Length/2; i++)
				{
					result.Add(reader.ReadInt16());
				}
			}

			return result;
		}

		/// <summary>
		/// The five uint16 fields added in 3.1.6 sit between SampleRate and Flags. The zero padding
		/// EdwinEncoder adds after Flags from 3.2.4 is not read back.
		/// </summary>
		internal static EdwinSettings BuildSettings(string firmwareVersion, byte[] data)
		{
			var settings = new EdwinSettings();
			using (var reader = new BinaryReaderExt(data, EndianRule.LittleEndianRule))
			{
				settings.Speed = reader.ReadUInt32();
				settings.NoOfRollers = reader.ReadUInt32();
				settings.RollerDiameter = reader.ReadSingle();
				settings.CupAngle = reader.ReadSingle();
				settings.PitchDiameter = reader.ReadSingle();
				settings.FFTSettings = reader.ReadUInt32();
				settings.Range = reader.ReadUInt16();
				settings.MeasFreq = reader.ReadUInt16();
				settings.SampleRate = reader.ReadUInt16();

				if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_1_6)
				{
					settings.AdInterval = reader.ReadUInt16();
					settings.Spare1 = reader.ReadUInt16();
					settings.Spare2 = reader.ReadUInt16();
					settings.Spare3 = reader.ReadUInt16();
					settings.Spare4 = reader.ReadUInt16();
				}

				settings.Flags = reader.ReadUInt16();
			}
			return settings;
		}
	}
}
