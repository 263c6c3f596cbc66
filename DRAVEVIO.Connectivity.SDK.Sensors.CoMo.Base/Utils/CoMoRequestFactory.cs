/*
 * Builds the byte frames sent to a CoMo sensor and fills in default values for raw-data request
 * models. Most frame builders go through BuildRequest, which packs a read/write flag, an
 * end-of-transmission flag, a sequence number and a type into one header byte, adds a subtype
 * byte, and then appends an optional payload. The CoMoWriter overloads send a long payload in
 * pieces: each call takes the slice of the writer's Data that starts at TxByteCount and is
 * GetNextTxByteCount bytes long, and the writer supplies the eot flag and sequence number.
 * Authentication payloads are encoded by CoMoEncoder, and bootloader frames are written byte by
 * byte.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using System;
using System.Linq;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
	internal class CoMoRequestFactory
	{
		public static byte[] BuildAuthenticateRequest(string passkey)
		{
			return BuildAuthenticateRequest(1, passkey);
		}

		/// <summary>
		/// The passkey frame is encoded with UserRequest 2 and then sent as the payload of a read
		/// frame with type 0 and subtype 0, so its header bytes are 0x03, 0x00.
		/// </summary>
		public static byte[] BuildAuthenticateResetRequest(string newPasskey)
		{
			var request = BuildAuthenticateRequest(2, newPasskey);
			return BuildReadRequest(0, 0, request);
		}

		/// <summary>
		/// Role is always 3, and SensorReply and LockoutTime are always 0. If PadPasskey gets a
		/// null passkey or one longer than 32 bytes, it returns null, and that null is passed to
		/// the encoder as Passkey.
		/// </summary>
		private static byte[] BuildAuthenticateRequest(byte userRequest, string passkey)
		{
			var header = new CoMoPasskey
			{
				UserRequest = userRequest,
				SensorReply = 0,
				Role = 3,
				Passkey = PadPasskey(passkey),
				LockoutTime = 0
			};
			var payload = CoMoEncoder.EncodeAuthenticatePasskey(header);
			return payload;
		}

		public static byte[] BuildReadTrendDataRequest(uint timestamp)
		{
			// The timestamp goes through EndianUtils with the BigEndian rule before BitConverter.
			// This makes the four payload bytes follow that rule and not the host's byte order.
			// The header is a read with eot set, so the frame starts 0x03, 0x00.
			var trendTimestamp = BitConverter.GetBytes(EndianUtils.ChangeEndianRule(timestamp, EndianRule.BigEndian));
			return BuildRequest(1, 1, 0, 0, 0, trendTimestamp);
		}

		public static byte[] BuildTrendOnDemandRequest()
		{
			// Write flag 0 with eot 1 and type 1 gives the header byte 0x02 | 0x10 = 0x12,
			// followed by subtype 0x00 and no payload.
			return BuildRequest(0, 1, 0, 1, 0);
		}

        public static byte[] BuildChangeOperatingModeRequest(CoMoOperatingMode mode)
        {
            byte[] payload = { 0x01, 0x03 };
            // Type 2 gives the header 0x22. The mode byte becomes the subtype, and the fixed bytes
            // 0x01, 0x03 follow it as payload.
            return BuildWriteRequest(payload, 2, (byte)mode);
        }

        public static byte[] BuildReadRequest(byte type = 0, byte subtype = 0, byte[] payload = null)
		{
			return BuildRequest(1, 1, 0, type, subtype, payload);
		}

		public static byte[] BuildWriteRequest(CoMoWriter writer, byte type = 0, byte subtype = 0)
		{
			// Only the current chunk is sent. Which part of Data it covers depends entirely on the
			// writer's TxByteCount at the time of the call.
			var payload = writer.Data.Skip(writer.TxByteCount).Take(writer.GetNextTxByteCount()).ToArray();
			return BuildRequest(0, writer.GetEot(), writer.GetSequenceNumber(), type, subtype, payload);
		}

		public static byte[] BuildReadRequest(CoMoWriter writer, byte type = 0, byte subtype = 0)
		{
			var payload = writer.Data.Skip(writer.TxByteCount).Take(writer.GetNextTxByteCount()).ToArray();
			return BuildRequest(1, writer.GetEot(), writer.GetSequenceNumber(), type, subtype, payload);
		}

		public static byte[] BuildWriteRequest(byte[] payloadData, byte type = 0, byte subtype = 0)
		{
			return BuildRequest(0, 1, 0, type, subtype, payloadData);
		}

		public static byte[] BuildWriteRequest(byte type = 0, byte subtype = 0)
		{
			return BuildRequest(0, 1, 0, type, subtype, null);
		}

		/// <summary>
		/// All three parameters are required, so a call with only two byte arguments resolves to
		/// the type/subtype overload and not to this one.
		/// </summary>
		public static byte[] BuildWriteRequest(byte payloadData, byte type, byte subtype)
		{
			return BuildWriteRequest(new[] { payloadData }, type, subtype);
		}

		/// <summary>
		/// Any field that is missing from the request, including the whole request when it is null,
		/// takes the default shown. ADC and microphone requests are always new, empty objects,
		/// whatever the input holds.
		/// </summary>
		public static CoMoRawDataRequest BuildHighPerformanceRawDataRequest(CoMoRawDataRequest request)
		{
			var rawRequest = new CoMoRawDataRequest
			{
				SimultaneousRequest = new CoMoRawDataSimultaneousRequest
				{
					AccelerometerRequest = new CoMoRawDataAccRequest
					{
						SamplingRate = request?.SimultaneousRequest?.AccelerometerRequest?.SamplingRate ?? 1660,
						SampleCount = request?.SimultaneousRequest?.AccelerometerRequest?.SampleCount ?? 8192,
						Range = request?.SimultaneousRequest?.AccelerometerRequest?.Range ?? 4
					},
					MagnetometerRequest = new CoMoRawDataMagRequest
					{
						SamplingRate = request?.SimultaneousRequest?.MagnetometerRequest?.SamplingRate ?? 560,
						SampleCount = request?.SimultaneousRequest?.MagnetometerRequest?.SampleCount ?? 4096,
						Range = request?.SimultaneousRequest?.MagnetometerRequest?.Range ?? 16
					},
					ADCRequest = new CoMoRawDataADCRequest(),
					MicrophoneRequest = new CoMoRawDataMicRequest(),
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest
                    {
                        StartTime = request?.SimultaneousRequest?.HwSyncBatteryReadRequest?.StartTime ?? default(ushort),
                        BatteryRead = request?.SimultaneousRequest?.HwSyncBatteryReadRequest?.BatteryRead ?? default(byte),
                        HwSync = request?.SimultaneousRequest?.HwSyncBatteryReadRequest?.HwSync ?? default(byte),
                    },
                },
				Accelerometer2Request = new CoMoRawDataAccRequest
				{
					SamplingRate = request?.Accelerometer2Request?.SamplingRate ?? 6660,
					SampleCount = request?.Accelerometer2Request?.SampleCount ?? 8192,
					Range = request?.Accelerometer2Request?.Range ?? 16
				},
			};
			return rawRequest;
		}

		/// <summary>
		/// Uses the same defaults and fallbacks as BuildHighPerformanceRawDataRequest.
		/// </summary>
		public static CoMoRawDataRequest BuildStandardPerformanceRawDataRequest(CoMoRawDataRequest request)
		{
			var rawRequest = new CoMoRawDataRequest
			{
				SimultaneousRequest = new CoMoRawDataSimultaneousRequest
				{
					AccelerometerRequest = new CoMoRawDataAccRequest
					{
						SamplingRate = request?.SimultaneousRequest?.AccelerometerRequest?.SamplingRate ?? 1660,
						SampleCount = request?.SimultaneousRequest?.AccelerometerRequest?.SampleCount ?? 8192,
						Range = request?.SimultaneousRequest?.AccelerometerRequest?.Range ?? 4
					},
					MagnetometerRequest = new CoMoRawDataMagRequest
					{
						SamplingRate = request?.SimultaneousRequest?.MagnetometerRequest?.SamplingRate ?? 560,
						SampleCount = request?.SimultaneousRequest?.MagnetometerRequest?.SampleCount ?? 4096,
						Range = request?.SimultaneousRequest?.MagnetometerRequest?.Range ?? 16
					},
                    ADCRequest = new CoMoRawDataADCRequest(),
					MicrophoneRequest = new CoMoRawDataMicRequest(),
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest
                    {
                        StartTime = request?.SimultaneousRequest?.HwSyncBatteryReadRequest?.StartTime ?? default(ushort),
                        BatteryRead = request?.SimultaneousRequest?.HwSyncBatteryReadRequest?.BatteryRead ?? default(byte),
                        HwSync = request?.SimultaneousRequest?.HwSyncBatteryReadRequest?.HwSync ?? default(byte),
                    }
                },
				Accelerometer2Request = new CoMoRawDataAccRequest
				{
					SamplingRate = request?.Accelerometer2Request?.SamplingRate ?? 6660,
					SampleCount = request?.Accelerometer2Request?.SampleCount ?? 8192,
					Range = request?.Accelerometer2Request?.Range ?? 16
				},
			};
			return rawRequest;
		}

		public static byte[] BuildSimultaneousRawDataRequest(CoMoWriter writer)
		{
			var payload = writer.Data.Skip(writer.TxByteCount).Take(writer.GetNextTxByteCount()).ToArray();
			// Type 9 in a read frame. With eot 1 and sequence 0, the header byte is 0x01 | 0x02 |
			// 0x90 = 0x93.
			return BuildRequest(1, writer.GetEot(), writer.GetSequenceNumber(), 9, 0, payload);
		}

		public static byte[] BuildAccelerometerRawDataRequest(CoMoWriter writer)
		{
			var payload = writer.Data.Skip(writer.TxByteCount).Take(writer.GetNextTxByteCount()).ToArray();
			// Type 1 in a read frame. With eot 1 and sequence 0, the header byte is 0x13.
			return BuildRequest(1, writer.GetEot(), writer.GetSequenceNumber(), 1, 0, payload);
		}

		private static byte[] BuildRequest(
			ushort isReadOrWrite,
			ushort eot,
			ushort sequenceNumber,
			ushort type = 0,
			ushort subtype = 0,
			byte[] payloadData = null)
		{
			using (var writer = new BinaryWriterExt(EndianRule.BigEndian))
			{
				// Bit 0 is read, bit 1 is eot, bits 2–3 are the sequence and bits 4–7 are the
				// type, so the sequence must fit in 2 bits and the type in 4. Example: read, eot
				// 0, sequence 3, type 9 gives 0x01 | 0x0C | 0x90 = 0x9D.
				writer.Write((byte)(isReadOrWrite | (eot << 1) | (sequenceNumber << 2) | (type << 4)));
				writer.Write((byte)(subtype | 0));
				if (payloadData != null)
					writer.Write(payloadData);

				return writer.ToArray();
			}
		}

		public static byte[] BuildBootLoaderNameRequest(string deviceName)
		{
			using (var writer = new BinaryWriterExt(EndianRule.BigEndian))
			{
				writer.Write((byte)0x02);
				// The command byte 0x02 comes first, then a one-byte name length, then the name
				// written at that length.
				writer.Write((byte)deviceName.Length);
				writer.Write(deviceName, deviceName.Length);
				return writer.ToArray();
			}
		}

		public static byte[] BuildBootLoaderStartRequest()
		{
			return new byte[] { 0x01 };
		}

		private static byte[] PadPasskey(string passkey)
		{
			// The key is a zero-filled 32-byte buffer, and the UTF-8 passkey is copied to its
			// start. For example, "abc" becomes 61 62 63 followed by 29 zero bytes.
			var key = new byte[32];
			if (passkey != null)
			{
				var passkeyBytes = Encoding.UTF8.GetBytes(passkey);
				if (passkeyBytes.Length <= key.Length)
				{
					Array.Copy(passkeyBytes, key, passkeyBytes.Length);
					return key;
				}
			}

			// Reached for a null passkey or when the UTF-8 form is longer than 32 bytes.
			return null;
		}
	}
}
