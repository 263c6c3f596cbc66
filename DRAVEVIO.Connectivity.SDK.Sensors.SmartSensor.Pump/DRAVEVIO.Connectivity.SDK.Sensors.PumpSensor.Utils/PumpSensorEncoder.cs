/*
 * Serializes pump nameplate and tag configuration values into little-endian byte arrays, each
 * ending in a checksum from SensorUtils.ComputeChecksum. The field order and bit packing mirror
 * the parsers in PumpSensorDecoder, so a change on one side needs the matching change on the
 * other.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils
{
    public class PumpSensorEncoder
    {
        /// <summary>
        /// Pack all nameplate properties into a byte array
        /// </summary>
        internal static byte[] EncodeWriteNameplateRaw(PumpSensorNameplate nameplate, string firmwareVersion)
        {
            // The expected nameplate size for this firmware fixes how many leading bytes feed the
            // checksum below.
            var size = SensorParameters.GetNameplateSize(firmwareVersion);
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write((byte)nameplate.Type);
                writer.Write(nameplate.Model, 20);
                // The motor speed-control byte exists only from firmware 2.1; without this gate
                // every later field would shift by one byte. Version.Parse throws if
                // firmwareVersion is not a valid version string.
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.1"))
                {
                    writer.Write((byte)nameplate.MotorType);
                }
                writer.Write(nameplate.Voltage);
                writer.Write(nameplate.Speed);
                writer.Write(nameplate.Frequency);
                writer.Write(nameplate.Current);
                writer.Write(nameplate.Power);
                writer.Write(nameplate.NumberOfBlades);
                writer.Write(nameplate.RatedFlow);
                writer.Write(nameplate.MaximumPressure);
                writer.Write(nameplate.MaximumFluidTempreture);
                writer.Write(nameplate.HeadPressure);
                // Only the first size - 2 written bytes are checksummed, and the checksum is then
                // appended as the final field.
                var checksum = SensorUtils.ComputeChecksum(writer.ToArray().Take(size - 2).ToArray());
                writer.Write(checksum);
                return writer.ToArray();
            }
        }

        /// <summary>
        /// Pack all configuration properties into a byte array
        /// </summary>
        internal static byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                byte magReps = 0;                                  
                // Each setting is masked so an out-of-range value cannot spill into its neighbour:
                // MagRepXY 5, MagRepZ 2 and DbgLed 1 give 5 | 16 | 64 = 0x55, and a MagRepXY of 9
                // keeps only its low three bits, 1.
                magReps = (byte)(config.MagRepXY & 0x07);                   // bits 0-2 for XY
                magReps |= (byte)((config.MagRepZ << 3) & 0x38);            // bits 3-5 for Z
                magReps |= (byte)((config.DbgLed << 6) & 0x40);             // bit 6 for debug led

                writer.Write(magReps);
                writer.Write(config.MagRmsThX);
                writer.Write(config.MagRmsThY);
                writer.Write(config.MagRmsThZ);
                // Shift binds tighter than the mask, so AccSampRange lands in the high nibble:
                // range 2 and frequency 5 give 0x25.
                writer.Write((byte)((config.AccSampRange << 4 & 0xF0) | (config.AccSampFreq & 0x0F)));     // bits 0-3 for accSampFreq, bits 4-7 for accSampRange

                writer.Write(config.BleAdvInterval);
                // BleOnTime and BleOffTime each keep 15 bits; for example on time 10, off time 3,
                // mode 1 and LED 1 pack to 40 + 393216 + 2 + 1 = 393259.
                var bleSettings = (int)(config.BleOnTime << 2 & 0x0001FFFC);        // bits 2-16 for BLE ON TIME
                bleSettings |= (int)(config.BleOffTime << 17 & 0xFFFE0000);         // bits 17-31 for BLE OFF TIME
                bleSettings |= (config.BleMode << 1);           // bit 1 for BLE MODE
                bleSettings |= (config.BleLedEn);               // bit 0 for BLE LED

                writer.Write(bleSettings);
                writer.Write(config.TrendInterval);
                writer.Write((Int16)(0xFFFF & config.TagUptimeCount));
                writer.Write((Int16)(0xFFFF & config.TagLifetimeCount));

                // Unlike the nameplate, the checksum here covers every byte written so far and no
                // size table is consulted.
                writer.Write(SensorUtils.ComputeChecksum(writer.ToArray()));

                return writer.ToArray();
            }
        }
    }
}
