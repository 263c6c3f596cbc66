/*
 * Turns models and scalar values into little-endian byte arrays for writing to the sensor. The
 * nameplate and settings layouts follow EdwinDecoder's field order, so a value that is read,
 * edited and written back keeps its offsets. Settings add a version-dependent block and, from
 * 3.2.4, zero padding to a 4-byte boundary.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using Microsoft.Extensions.Logging;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
	internal static class EdwinEncoder
	{
		internal static byte[] EncodeWriteNameplate(EdwinNameplate nameplate)
		{
			using (var writer = new BinaryWriterExt(EndianRule.LittleEndianRule))
			{
				writer.Write(nameplate.NameplateModificationTimestamp);
				writer.Write(nameplate.SensorManufacturingTimestamp);
				writer.Write(nameplate.SensorRegistrationTimestamp);
				writer.Write(nameplate.SensorActivationTimestamp);
				writer.Write(nameplate.SensorSerialNumber);
				writer.Write(nameplate.Reserved);
				writer.Write(nameplate.SensorPartNumber);
				writer.Write(nameplate.SensorReplacedSerialNumber);
				writer.Write(nameplate.SensorDescription, 64);
				writer.Write(nameplate.BearingManufacturingTimestamp);
				writer.Write(nameplate.BearingSerialNumber);
				writer.Write(nameplate.BearingPartNumber);
				writer.Write(nameplate.BearingNominalSpeed);
				writer.Write(nameplate.LocationLongitude);
				writer.Write(nameplate.LocationLatitude);
				writer.Write(EncodeSensorAddress(nameplate.SensorAddress, 6));
				writer.Write(nameplate.Index);
				return writer.ToArray();
			}
		}

		/// <summary>
		/// Two bytes, low byte first, so 0x1234 becomes 34 12.
		/// </summary>
		internal static byte[] EncodePasskey(ushort passKey)
		{
			using (var writer = new BinaryWriterExt(EndianRule.LittleEndianRule))
			{
				writer.Write(passKey);
				return writer.ToArray();
			}
		}

		internal static byte[] EncodeRtc(long time)
		{
			using (var writer = new BinaryWriterExt(EndianRule.LittleEndianRule))
			{
				// Only the low 32 bits of the time are kept; higher bits are dropped by the cast.
				writer.Write((uint)time);
				return writer.ToArray();
			}
		}

		internal static byte[] EncodeFirmwareFileSize(int firmwareFileSize)
		{
			using (var writer = new BinaryWriterExt(EndianRule.LittleEndianRule))
			{
				writer.Write(firmwareFileSize);
				return writer.ToArray();
			}
		}


		internal static byte[] EncodeSettings(string firmwareVersion, EdwinSettings settings)
		{
			using (var writer = new BinaryWriterExt(EndianRule.LittleEndianRule))
			{
				writer.Write(settings.Speed);
				writer.Write(settings.NoOfRollers);
				writer.Write(settings.RollerDiameter);
				writer.Write(settings.CupAngle);
				writer.Write(settings.PitchDiameter);
				writer.Write(settings.FFTSettings);
				writer.Write(settings.Range);
				writer.Write(settings.MeasFreq);
				writer.Write(settings.SampleRate);

				if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_1_6)
				{
					writer.Write(settings.AdInterval);
					writer.Write(settings.Spare1);
					writer.Write(settings.Spare2);
					writer.Write(settings.Spare3);
					writer.Write(settings.Spare4);
				}

				writer.Write(settings.Flags);

				// From 3.2.4 the settings payload is zero-padded to a multiple of four bytes.
				if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver3_2_4)
				{
					writer.AddSpareBytes();
				}


				return writer.ToArray();
			}
		}

		/// <summary>
		/// Parses colon-separated hex text such as "06:05:04:03:02:01" and reverses it, mirroring
		/// DecodeSensorAddress. A null address, or one with the wrong number of parts, yields
		/// all-zero bytes. A part that is not hex makes Convert.ToByte throw.
		/// </summary>
		private static byte[] EncodeSensorAddress(string sensorAddress, int length)
		{
			var buf = new byte[length];
			if (sensorAddress != null)
			{
				var splitBytes = sensorAddress.Split(':');
				if (splitBytes.Length == length)
				{
					for (var i = 0; i < splitBytes.Length; i++)
					{
						buf[i] = Convert.ToByte(splitBytes[i], 16);
					}
				}
			}

			return buf.GetReversedBytes();
		}

		private static void AddSpareBytes(this BinaryWriterExt writer)
		{
			// Padding up to the next 4-byte boundary: a 42-byte stream gets 2 zero bytes and
			// becomes 44, while a 40-byte stream gets none because of the outer modulo.
			var freeBytes = (4 - writer.BaseStream.Length % 4) % 4;
			writer.Write(new byte[freeBytes]);
		}



	}
}
