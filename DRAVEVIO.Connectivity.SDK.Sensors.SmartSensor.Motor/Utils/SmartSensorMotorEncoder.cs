/*
 * Serializes motor smart-sensor settings into byte payloads for the sensor: a motor nameplate, and
 * a tag configuration whose layout depends on the firmware version. Each method writes its fields
 * in a fixed order into a BinaryWriterExt, appends a checksum computed by
 * SensorUtils.ComputeChecksum over every byte already written, then returns the full buffer. The
 * two methods share no state and can be called in any order.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors.Writers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils
{
    class SmartSensorMotorEncoder
    {
        /// <summary>
        /// Field order is the wire layout: names, a packed flags byte, three motor configurations
        /// with six values each, then the drive-side and non-drive-side bearing blocks, then the
        /// checksum.
        /// </summary>
        internal static byte[] EncodeNameplate(SmartSensorNameplate nameplate)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                // A SelectedMotorConfig of 0 is sent as 1, so the flags byte never carries a zero
                // configuration selection.
                byte flags1Location1 = nameplate.SelectedMotorConfig > 0 ? nameplate.SelectedMotorConfig : (byte)1;

                bw.Write(nameplate.MotorName, 40);
                bw.Write(nameplate.SerialNumber, 20);

                // Bits 0 and 1 are always set; the selected configuration and the motor type fill
                // the bits above them.
                bool flagsReserved1 = true;
                bool flagsReserved2 = true;

                byte flags1 = 0;
                ByteUtils.SetBitValue(ref flags1, 0, flagsReserved1);
                ByteUtils.SetBitValue(ref flags1, 1, flagsReserved2);
                ByteUtils.SetBitsValue(ref flags1, 2, 2, flags1Location1);
                ByteUtils.SetBitsValue(ref flags1, 4, 4, (byte)nameplate.MotorType);

                bw.Write(flags1);

                bw.Write(nameplate.MotorConfig1.Power);
                bw.Write(nameplate.MotorConfig1.LineFrequency);
                bw.Write(nameplate.MotorConfig1.Voltage);
                bw.Write(nameplate.MotorConfig1.Current);
                bw.Write(nameplate.MotorConfig1.Speed);
                bw.Write(nameplate.MotorConfig1.PowerFactor);

                bw.Write(nameplate.MotorConfig2.Power);
                bw.Write(nameplate.MotorConfig2.LineFrequency);
                bw.Write(nameplate.MotorConfig2.Voltage);
                bw.Write(nameplate.MotorConfig2.Current);
                bw.Write(nameplate.MotorConfig2.Speed);
                bw.Write(nameplate.MotorConfig2.PowerFactor);

                bw.Write(nameplate.MotorConfig3.Power);
                bw.Write(nameplate.MotorConfig3.LineFrequency);
                bw.Write(nameplate.MotorConfig3.Voltage);
                bw.Write(nameplate.MotorConfig3.Current);
                bw.Write(nameplate.MotorConfig3.Speed);
                bw.Write(nameplate.MotorConfig3.PowerFactor);

                bw.Write(nameplate.DsBearing, 10);
                bw.Write(nameplate.DsBpfo);
                bw.Write(nameplate.DsBpfi);
                bw.Write(nameplate.DsBsf);

                bw.Write(nameplate.NdsBearing, 10);
                bw.Write(nameplate.NdsBpfo);
                bw.Write(nameplate.NdsBpfi);
                bw.Write(nameplate.NdsBsf);

                // The checksum covers every byte written before it, so any field added after this
                // line would fall outside it.
                bw.Write(SensorUtils.ComputeChecksum(bw.ToArray()));

                return bw.ToArray();
            }
        }

        /// <summary>
        /// Returns the tag configuration bytes; firmwareVersion decides whether the MagZcStartStop
        /// field is present, which shifts the offset of every later field.
        /// </summary>
        internal static byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                byte configFlags1 = 0;
                byte configFlags1Location1 = 0, configFlags1Location2 = 3, configFlags1Location3 = 6;
                // Bits 0-2 hold MagRepXY, 3-5 hold MagRepZ, and bit 6 holds DbgLed; each is masked
                // first. For example, XY=5, Z=2, Led=1 gives 0x05 | 0x10 | 0x40 = 0x55.
                configFlags1 = (byte)(((byte)config.MagRepXY & 0x07) << configFlags1Location1);
                configFlags1 |= (byte)(((byte)config.MagRepZ & 0x07) << configFlags1Location2);
                configFlags1 |= (byte)(((byte)config.DbgLed & 0x01) << configFlags1Location3);
                bw.Write(configFlags1);
                bw.Write(config.MagRmsThX);
                bw.Write(config.MagRmsThY);
                bw.Write(config.MagRmsThZ);
                // When the comparison is not true, the field is left out entirely rather than
                // written as zero.
                if (firmwareVersion?.ToVersion() >= "9.0".ToVersion())
                {
                    bw.Write(config.MagZcStartStop);
                }

                // Range goes in the high nibble and frequency in the low one, so range 2 with
                // frequency 5 becomes 0x25.
                bw.Write((byte)(((byte)(config.AccSampRange) << 0x04) & 0xF0 | ((byte)(config.AccSampFreq) & 0x0F)));
                bw.Write(((ushort)config.BleAdvInterval));
                // The mask keeps 15 bits of on time, so values above 32767 lose their upper bits;
                // an on time of 100 becomes 400 (0x190).
                var bleConfig = (int) ((config.BleOnTime << 2) & 0x1FFFC);
                //ble on time take bit 2-16
                bleConfig |= (int) ((config.BleOffTime << 17) & 0xFFFE0000);
                //ble off time take bit 17-31
                bleConfig |= config.BleMode << 1;
                //ble mode take bit 1
                bleConfig |= config.BleLedEn;
                //ble led enable take 0 bit
                bw.Write(bleConfig);

                bw.Write(config.TrendInterval);
                // Only the low 16 bits of each count are sent.
                bw.Write((short)(0xFFFF & config.TagUptimeCount));
                bw.Write((short)(0xFFFF & config.TagLifetimeCount));
                bw.Write(SensorUtils.ComputeChecksum(bw.ToArray()));

                return bw.ToArray();
            }
        }

    }
}
