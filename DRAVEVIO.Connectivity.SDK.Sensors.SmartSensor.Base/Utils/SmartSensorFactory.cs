/*
 * Builds the byte arrays sent to the sensor, each starting with a one-byte opcode followed by
 * fields appended through BinaryWriterExt. Related requests share an opcode and differ in a second
 * byte: 33 covers processed, trend and raw starts, 132 self test and damage report, and 133
 * timezone and power-saving setup. Config and firmware chunk requests pull their next chunk from a
 * ConfigWriter or FirmwareWriter on each call, so one call sends one chunk. BuildStop is written
 * by AuthenticateAidProcessor before its verify request.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Writers;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    internal class SmartSensorRequestFactory
    {
        /// <summary>
        /// Bits per int; three ints hold the 96 quarter-hour slots of a day.
        /// </summary>
        const int IntBitCount = 32;

        static internal byte[] BuildAuthVerifyPassword(short password)
        {
            using (var bw = new BinaryWriterExt(6))
            {
                bw.Write((byte)98);
                bw.Write(password);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildGenerateAid()
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)99);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildVerifyAid(byte[] aid)
        {
            using (var bw = new BinaryWriterExt(17))
            {
                bw.Write((byte)97);

                // A null AID sends only the opcode byte.
                if (aid != null)
                {
                    bw.Write(aid);
                }

                return bw.ToArray();
            }
        }

        static internal byte[] BuildAuthChangePassword(short oldPassword, short newPassword)
        {
            using (var bw = new BinaryWriterExt(9))
            {
                bw.Write((byte)101);
                bw.Write(oldPassword);
                bw.Write(newPassword);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildStartProcessed(byte id, Int32 value)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)33);
                // The id goes above the low three bits, which hold 2 here: id 5 gives (5<<3)|2 =
                // 42. The float overload differs only in how the value is written.
                bw.Write((byte)((id << 3) | 2));
                bw.Write(value);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildStartProcessed(byte id, float value)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)33);
                bw.Write((byte)((id << 3) | 2));
                bw.Write(value);
                return bw.ToArray();
            }
        }


        static internal byte[] BuildTrendOnDemand(byte id)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)33);
                bw.Write((byte)((id << 3) | 2));
                // Same frame as a processed start, with the float value 0.
                bw.Write((float)0);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildStartRaw(byte id, Int16 sampling)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)33);
                // Low three bits are 1 here, not the 2 used by processed starts.
                bw.Write((byte)((id << 3) | 1));
                // Sampling is written low byte first by hand, so 400 (0x0190) becomes 0x90, 0x01
                // whatever the writer's byte order.
                bw.Write((byte)(sampling & 0xFF));
                bw.Write((byte)((sampling >> 8) & 0xFF));
                bw.Write((byte)0); // currently unused
                return bw.ToArray();
            }
        }

        static internal byte[] BuildStartSelfTest(byte selfTestType)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)132);
                // The test type fills the top three bits: type 2 gives 0x40, and only values 0 to
                // 7 fit.
                bw.Write((byte)(selfTestType << 5));
                return bw.ToArray();
            }
        }

        static internal byte[] BuildStartDamageReport()
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)132);
                bw.Write((byte)(Constants.Maintenance.SensorTestType.GetDamageReport << 5));
                return bw.ToArray();
            }
        }

        static internal byte[] BuildSetTimezone(int secondsOffset)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)133);
                // Second byte 0 selects the timezone setting; 32 selects the power-saving day
                // config below.
                bw.Write((byte)0);
                bw.Write(secondsOffset);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildSetPowerSavingDayConfig(int day, SmartSensorPowerSavingDayConfig config)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)133);
                bw.Write((byte)32);
                // The payload is the 16-byte day config: a header int and three slot ints.
                bw.Write(BuildPowerSavingDayConfig(day, config));
                return bw.ToArray();
            }
        }

        static private byte[] BuildPowerSavingDayConfig(int day, SmartSensorPowerSavingDayConfig config)
        {
            using (var bw = new BinaryWriterExt())
            {
                int timeSlot1 = 0;
                int timeSlot2 = 0;
                int timeSlot3 = 0;
                foreach (var timePeriod in config.TimePeriods)
                    ApplyPeriodToPowerSavingTimeSlots(ref timeSlot1, ref timeSlot2, ref timeSlot3, timePeriod);
                // Power saving is sent as off when no slot is set, even if the config enables it.
                bool enablePowerSaving = config.EnablePowerSaving && (timeSlot1 != 0 || timeSlot2 != 0 || timeSlot3 != 0);

                var headerBits = 0;
                // The header holds the day in the three bits from 29, the enable flag in bit 28
                // and the repeating flag in bit 27; the rest stay zero.
                headerBits.SetBitsValue(29, 3, day);
                headerBits.SetBitValue(28, enablePowerSaving);
                headerBits.SetBitValue(27, config.IsRepeating);

                bw.Write(headerBits);
                bw.Write(timeSlot1);
                bw.Write(timeSlot2);
                bw.Write(timeSlot3);
                return bw.ToArray();
            }
        }

        private static void ApplyPeriodToPowerSavingTimeSlots(ref int timeSlot1, ref int timeSlot2, ref int timeSlot3, SmartSensorPowerSavingPeriod period)
        {
            // Times are cut to quarter-hour slots, start inclusive and end exclusive, both
            // truncated, so 08:10 starts at slot 32.
            var startSlot = (int)(period.StartTime.TotalMinutes / 15);
            var endSlot = (int)(period.EndTime.TotalMinutes / 15);

            // each period need to be put inside the 96 bit array
            for (int i = startSlot; i < endSlot; ++i)
            {
                // Slot i sets bit 31 - i%32 of int i/32, so earlier slots sit in higher bits:
                // 08:00 to 09:30 is slots 32 to 37, bits 31 to 26 of timeSlot2. Overlapping
                // periods simply combine.
                var posBit = 31 - (i % IntBitCount); // ordering the bits inside the ints to the right.
                if (i < IntBitCount)
                    timeSlot1.SetBitValue(posBit, true);
                else if (i < (IntBitCount * 2))
                    timeSlot2.SetBitValue(posBit, true);
                else
                    timeSlot3.SetBitValue(posBit, true);
            }
        }


        static internal byte[] BuildFactoryRequest(ushort crc)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)130);
                bw.Write(crc);
                return bw.ToArray();
            }
        }

        static internal byte[] BuilFlightModeRequest()
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)131);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildRequestFrame(byte frameType, byte id)
        {
            // Defaults the byte count and both sequence fields to zero.
            return BuildRequestFrame(frameType, id, 0, 0, 0);
        }

        static internal byte[] BuildRequestFrame(byte frameType, byte id, byte numberOfBytes, byte sequenceNumber, byte sequenceNumberExt)
        {
            using (var bw = new BinaryWriterExt())
            {
                // Flags pack the extended sequence number in the low bits, the id from bit 5 and
                // the frame type from bit 10: type 1, id 2, ext 0 gives 0x0440, sent as 0x40 then
                // 0x04.
                var flags = (short)(sequenceNumberExt | (id << 5) | (frameType << 10));
                var firstByte = (byte)flags;
                var secondByte = (byte)(flags >> 8);
                bw.Write((byte)34);
                bw.Write(sequenceNumber);
                bw.Write(firstByte);
                bw.Write(secondByte);
                bw.Write((byte)0); // reg1 currently unused
                bw.Write(numberOfBytes);
                bw.Write((byte)0); // reg3 currently unused
                // The resulting frame is seven bytes: opcode, sequence number, two flag bytes, 0,
                // byte count, 0.
                return bw.ToArray();
            }
        }

        static internal byte[] BuildWriteConfigRequest(ConfigWriter configWriter)
        {
            // The chunk is taken before SequenceNumber is read, so the number sent is the one the
            // writer holds after StreamNext.
            var data = configWriter.StreamNext();
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)35);
                bw.Write((byte)0);
                bw.Write(configWriter.SequenceNumber);
                bw.Write(data);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildSpeedSyncRequest(SmartSensorSpeedSync syncCommand)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)138);
                bw.Write(syncCommand.Enable);
                bw.Write((byte)syncCommand.SensorType);
                // The timestamp and, for a pump sensor, the motor sensor MAC are appended only
                // when enabling.
                if (syncCommand.Enable)
                {
                    bw.Write(syncCommand.Timestamp);
                    if (syncCommand.SensorType == SpeedSyncSensorType.Pump)
                    {
                        // Colons are removed and the six bytes reversed, so "AA:BB:CC:DD:EE:FF" is
                        // sent as FF EE DD CC BB AA.
                        string MAC = syncCommand.MotorSensorMAC.Replace(":", string.Empty);
                        byte[] macInLittleEndian = ByteUtils.GetReversedBytes(StringUtils.HexStringToByteArray(MAC, 6));
                        bw.Write(macInLittleEndian);
                    }
                }
                return bw.ToArray();
            }
        }

        static internal byte[] BuilWriteFirmwareStart(int imageSize)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)65);
                bw.Write(imageSize);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildWriteFirmwareNextData(FirmwareWriter firmwareWriter)
        {
            var data = firmwareWriter.StreamNext();
            // Returns null instead of a frame once StreamNext yields null.
            if (data != null)
            {
                using (var bw = new BinaryWriterExt())
                {
                    bw.Write((byte)68);
                    bw.Write(firmwareWriter.BlockSequenceNo);
                    bw.Write(data);
                    return bw.ToArray();
                }
            }

            return null;
        }

        static internal byte[] BuildWriteFirmwareVerify()
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)69);
                return bw.ToArray();
            }
        }

        static internal byte[] BuildWriteFirmwareUpdate(OtauFileHeader fileHeader)
        {
            using (var bw = new BinaryWriterExt())
            {
                bw.Write((byte)70);
                // Erase options take the low seven bits and application type the top bit, the
                // reverse of OtauUtils.DecodeFileHeader.
                bw.Write((byte)(fileHeader.EraseOptions | (fileHeader.ApplicationType << 7)));
                return bw.ToArray();
            }
        }

        static internal byte[] BuildStop()
        {
            return new byte[] { 36 };
        }

    }
}
