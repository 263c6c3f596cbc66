/*
 * Serializes a tag config into the byte layout that GenericMachineDecoder.BuildTagConfig reads,
 * packing the same bit fields in the same order and appending a checksum. It also turns a Base64
 * string back into raw bytes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils
{
    internal class GenericMachineEncoder
    {
        /// <summary>
        /// firmwareVersion does not affect the layout written here.
        /// </summary>
        internal static byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion)
        {
            using (var builder = new BinaryWriterExt(EndianRule.SmallEndianFormat))
            {
                var controlByte = new byte();
                controlByte = (byte)(config.MagRepXY & 0x07);
                controlByte |= (byte)((config.MagRepZ << 3) & 0x38);
                controlByte |= (byte)((config.DbgLed << 6) & 0x40);
                builder.Write(controlByte);

                builder.Write(config.MagRmsThX);
                builder.Write(config.MagRmsThY);
                builder.Write(config.MagRmsThZ);

                builder.Write(config.MagZcStartStop);

                builder.Write((byte)(((config.AccSampRange << 4) & 0xF0) | (config.AccSampFreq & 0x0F)));

                builder.Write((Int16)(config.BleAdvInterval));

                // Places the on-time in bits 2-16 and the off-time in bits 17-31. BleMode and
                // BleLedEn are ORed in without masks, so they must be 0 or 1 to stay in bits 1 and
                // 0.
                Int32 bleConfig = (config.BleOnTime << 2) & 0x0001fffc;
                bleConfig |= (int)((config.BleOffTime << 17) & 0xfffe0000);
                bleConfig |= config.BleMode << 1;
                bleConfig |= config.BleLedEn;
                builder.Write(bleConfig);

                builder.Write(config.TrendInterval);

                builder.Write((Int16)(0x0000ffff & config.TagUptimeCount));
                builder.Write((Int16)(0x0000ffff & config.TagLifetimeCount));
                // The checksum covers every byte written so far and is appended as the last field.
                builder.Write(SensorUtils.ComputeChecksum(builder.ToArray()));

                return builder.ToArray();
            }
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException for input that is not valid Base64 and
        /// ArgumentNullException for null.
        /// </summary>
        internal static byte[] DecodeAid(string data)
        {
            return Convert.FromBase64String(data);
        }
    }
}
