/*
 * Serializes CoMo sensor settings and requests into byte arrays for the sensor, one static method
 * per message type. Each method opens its own BinaryWriterExt, writes fields in a fixed order and
 * returns the accumulated bytes, so the byte layout depends only on the order of the Write calls.
 * Composite messages such as the simultaneous raw-data request concatenate the outputs of the
 * per-sensor encoders in a set order. Null optional values are written as zero rather than
 * skipped, so every field keeps its position in the layout.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal class CoMoEncoder
    {
        internal static byte[] EncodeSensorConfig(CoMoTagConfig config)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(config.RmsThrshldX);
                bw.Write(config.RmsThrshldY);
                bw.Write(config.RmsThrshldZ);

                bw.Write(config.AccSampFreq);
                bw.Write(config.MagSampFreq);

                bw.Write(config.BleFastAdvInterval);
                bw.Write(config.BleFastAdvDuration);

                bw.Write(config.BleSlowAdvInterval);
                bw.Write(config.BleSlowAdvDuration);

                bw.Write(config.BleOffDuration);
                bw.Write(config.TrendInterval);

                // The checksum covers only the first 29 bytes written. Any bytes past that offset
                // still go into the returned array but are not part of the checksum.
                byte[] dataTillChecksum = bw.ToArray().Take(29).ToArray();
                ushort checkSum = CoMoSensorUtils.ComputeChecksum(dataTillChecksum);
                // The checksum is appended after all fields, so the result is the full config
                // buffer followed by the checksum.
                bw.Write(checkSum);
                return bw.ToArray();
            }
        }

        internal static byte[] EncodeBatteryMatrixConfig(CoMoBatteryMatrixConfig data)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                // Writes exactly 13 slots, where slot i holds the entry whose Operation equals i.
                // A missing list or a missing operation yields 0.0f. With duplicate entries, Find
                // keeps the first one. Entries whose Operation falls outside 0 to 12 are never
                // written.
                for (int i = 0; i < 13; i++)
                {
                    CoMoBatteryMatrixEntry e = data.BatteryMonitoringList?.Find(c => c.Operation == i);
                    if (e != null)
                    {
                        bw.Write(e.AvgCurrentAmps);
                    }
                    else
                    {
                        bw.Write(0.0f);
                    }
                }
                // These two battery values follow the 13 current slots, so they always sit after
                // the fixed-size table.
                bw.Write(data.BatteryInitalChargeAh);
                bw.Write(data.BatteryLeakageAt25DegAh);
                return bw.ToArray();
            }
        }

        internal static byte[] EncodeRtcConfig(ComoRtcConfig comoRtcConfig)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(comoRtcConfig.EpochTime);
                bw.Write(comoRtcConfig.MicroSeconds); 
                return bw.ToArray();
            }
        }
        internal static byte[] EncodeAuthenticatePasskey(CoMoPasskey passkeyRequest)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(passkeyRequest.UserRequest);
                bw.Write(passkeyRequest.SensorReply);
                bw.Write(passkeyRequest.Role);
                bw.Write(passkeyRequest.Passkey);
                bw.Write(passkeyRequest.LockoutTime);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Output order is accelerometer, magnetometer, ADC, microphone, then an optional
        /// hardware-sync and battery block. The receiver therefore depends on this concatenation
        /// order.
        /// </summary>
        internal static byte[] EncodeSimultaneousDataFetchRequest(CoMoRawDataSimultaneousRequest rawDataRequests, string firmwareVersion)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(EncodeAccelerometerRequest(rawDataRequests.AccelerometerRequest));
                bw.Write(EncodeMagnetometerRequest(rawDataRequests.MagnetometerRequest));
                bw.Write(EncodeADCRequest(rawDataRequests.ADCRequest));
                bw.Write(EncodeDigitalMicrophoneRequest(rawDataRequests.MicrophoneRequest));
                
                // The last block is added only from firmware 5.6.6 upward. For example, "5.6.5"
                // produces four blocks and "5.6.6" produces five.
                if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("5.6.6"))
                {
                    bw.Write(EncodeHwSyncBatteryReadRequest(rawDataRequests.HwSyncBatteryReadRequest));
                }

                return bw.ToArray();
            }
        }
        internal static byte[] EncodeDataFlag(uint flag)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(flag);
                return bw.ToArray();
            }
        }

        internal static byte[] EncodeCalibrationOffset(float value)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(value);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Writes the axis code followed by the X, Y and Z constants. A null constant is written as
        /// 0.0f, so the message always holds four values.
        /// </summary>
        internal static byte[] EncodeCalibrationOffset(CoMoCalibrationMEMSOffset request)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(request.AxisCode);
                bw.Write(request.CalibrationData.CalibrationConstantX ?? 0.0f);
                bw.Write(request.CalibrationData.CalibrationConstantY ?? 0.0f);
                bw.Write(request.CalibrationData.CalibrationConstantZ ?? 0.0f);
                return bw.ToArray();
            }
        }

        #region Private Methods

        internal static byte[] EncodeAccelerometerRequest(CoMoRawDataAccRequest accelerometerRequest)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                // An unset sampling rate or count is written as zero, so all four fields are
                // always present.
                bw.Write(accelerometerRequest.SamplingRate ?? 0.0f);
                bw.Write(accelerometerRequest.SampleCount.GetValueOrDefault());
                bw.Write(accelerometerRequest.Frequency.GetValueOrDefault());
                bw.Write(accelerometerRequest.Range.GetValueOrDefault());
                return bw.ToArray();
            }
        }

        private static byte[] EncodeMagnetometerRequest(CoMoRawDataMagRequest magnetometerRequest)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(magnetometerRequest.SamplingRate ?? 0.0f);
                bw.Write(magnetometerRequest.SampleCount.GetValueOrDefault());
                bw.Write(magnetometerRequest.Frequency.GetValueOrDefault());
                bw.Write(magnetometerRequest.Range.GetValueOrDefault());
                return bw.ToArray();
            }
        }

        private static byte[] EncodeADCRequest(CoMoRawDataADCRequest adcRequest)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(adcRequest.SamplingRate ?? 0.0f);
                bw.Write(adcRequest.SampleCount.GetValueOrDefault());
                // Packs six settings into one ushort. SNR takes bits 0 to 3, Boost bits 4 to 5,
                // Dither bits 6 to 7, Gain bits 8 to 10, PreDiv bits 11 to 12 and Channels bits 13
                // to 15. Values are not masked, so one wider than its slot overlaps the next
                // field. For example, SNR 3, Boost 1 and Gain 2 give 3 | 16 | 512 = 531.
                ushort fieldValue = (ushort)(adcRequest.SNR ?? 0);
                fieldValue |= (ushort)((adcRequest.Boost ?? 0) << 4);
                fieldValue |= (ushort)((adcRequest.Dither ?? 0) << 6);
                fieldValue |= (ushort)((adcRequest.Gain ?? 0) << 8);
                fieldValue |= (ushort)((adcRequest.PreDiv ?? 0) << 11);
                fieldValue |= (ushort)((adcRequest.Channels ?? 0) << 13);
                bw.Write(fieldValue);
                // A zero ushort follows the packed settings in the ADC block.
                bw.Write((ushort)0);
                return bw.ToArray();
            }
        }

        private static byte[] EncodeDigitalMicrophoneRequest(CoMoRawDataMicRequest microphoneRequest)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(microphoneRequest.SamplingRate ?? 0.0f);
                bw.Write(microphoneRequest.SampleCount.GetValueOrDefault());
                // A zero uint sits between SampleCount and OverSamplingInterval in the microphone
                // block.
                bw.Write(0u);
                bw.Write(microphoneRequest.OverSamplingInterval.GetValueOrDefault());
                bw.Write(microphoneRequest.DecimationRate.GetValueOrDefault());
                bw.Write(microphoneRequest.CicStages.GetValueOrDefault());
                bw.Write(microphoneRequest.FilterOrder.GetValueOrDefault());
                bw.Write(microphoneRequest.CutoffFrequency.GetValueOrDefault());
                // PdmClk is narrowed to a single byte, so only its low 8 bits are sent.
                bw.Write((byte)microphoneRequest.PdmClk.GetValueOrDefault());
                bw.Write(new byte[3]); //Padding
                return bw.ToArray();
            }
        }

        private static byte[] EncodeHwSyncBatteryReadRequest(CoMoHwSyncBatteryReadRequest  hardwareSyncBatteryReadRequest)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                // Unset start time, sync and battery-read values are written as their default,
                // keeping this block a fixed layout.
                bw.Write(hardwareSyncBatteryReadRequest.StartTime.GetValueOrDefault());
                bw.Write(hardwareSyncBatteryReadRequest.HwSync.GetValueOrDefault());
                bw.Write(hardwareSyncBatteryReadRequest.BatteryRead.GetValueOrDefault());
                return bw.ToArray();
            }
        }
        #endregion
    }
}
