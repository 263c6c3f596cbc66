/*
 * Turns raw pump sensor bytes into nameplate and trend models, picking the byte layout from the
 * firmware version string passed in with the data. BuildNameplate decodes one nameplate record.
 * BuildMeasurements slices a buffer into fixed-size records and hands each to BuildTrend, which
 * sends it to the pre- or post-5.4.1 trend layout. Every reader consumes fields strictly in
 * sequence and finishes with the CRC, so the version passed in must match the one that produced
 * the bytes, or every later field shifts. The private extension methods decode the nested
 * vibration KPI block of the newer trend layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils
{
    /// <summary>
    /// Contains methods for decoding pump data.
    /// </summary>
    internal static class CoMoPumpDecoder
    {
        /// <summary>
        /// Builds the nameplate object.
        /// </summary>
        /// <param name="data">The decoded bytes used to build the nameplate object.</param>
        internal static CoMoPumpNameplate BuildNameplate(byte[] data, string firmwareVersion)
        {
            var nameplate = new CoMoPumpNameplate();
            // Fields are read back to back, so this order is the wire format and must match
            // CoMoPumpEncoder.EncodeNameplate field for field.
            using (var reader = new BinaryReaderExt(data))
            {
                // Enums are stored as single bytes and cast without a range check, so an unknown
                // byte gives an undefined enum value rather than an error.
                nameplate.Type = (PumpType)reader.ReadByte();
                // Model is read with a fixed length of 20, the same width the encoder writes, so
                // the fields after it start at a fixed position.
                nameplate.Model = reader.ReadString(20);
                nameplate.MotorSpeedControl = (SpeedControlType)reader.ReadByte();
                nameplate.Voltage = reader.ReadSingle();
                nameplate.Speed = reader.ReadSingle();
                nameplate.Frequency = reader.ReadSingle();
                nameplate.Current = reader.ReadSingle();
                nameplate.Power = reader.ReadSingle();
                nameplate.NoOfBlades = reader.ReadByte();

                // From 5.4.1 on, the record carries the extended application, bearing, fluid and
                // rated-performance block. Older firmware has only four floats here, and the
                // fields of the other branch keep their defaults.
                if (firmwareVersion.ToVersion() >= "5.4.1".ToVersion())
                {
                    nameplate.PumpApplication = (PumpApplication)(reader.ReadByte());
                    // The DE, NDE and third bearing each take a 10-wide number followed by three
                    // floats, in the order BSF, BPFO, BPFI.
                    nameplate.DeBearingNumber = reader.ReadString(10);
                    nameplate.DeBsf = reader.ReadSingle();
                    nameplate.DeBpfo = reader.ReadSingle();
                    nameplate.DeBpfi = reader.ReadSingle();
                    nameplate.NdeBearingNumber = reader.ReadString(10);
                    nameplate.NdeBsf = reader.ReadSingle();
                    nameplate.NdeBpfo = reader.ReadSingle();
                    nameplate.NdeBpfi = reader.ReadSingle();
                    nameplate.BearingNumber3rd = reader.ReadString(10);
                    nameplate.Bsf3rd = reader.ReadSingle();
                    nameplate.Bpfo3rd = reader.ReadSingle();
                    nameplate.Bpfi3rd = reader.ReadSingle();                    
                    nameplate.NoOfStages = reader.ReadByte();
                    nameplate.ImpellerType = (ImpellerType)(reader.ReadByte());
                    nameplate.ImpellerDiameter = reader.ReadUInt16();
                    nameplate.FluidType = (FluidType)(reader.ReadByte());
                    nameplate.SolidContent = reader.ReadBoolean();
                    nameplate.AbrasiveSolidContent = reader.ReadBoolean();
                    nameplate.SolidAverageDiameter = reader.ReadSingle();
                    nameplate.FiberContent = reader.ReadBoolean();
                    nameplate.GasContent = reader.ReadByte();
                    nameplate.FluidWorkingTemperature = reader.ReadSingle();
                    nameplate.FluidDensity = reader.ReadSingle();
                    nameplate.FluidViscosity = reader.ReadSingle();
                    nameplate.MotorPumpSpeedReduction = reader.ReadByte();
                    nameplate.PumpTorqueNoLoad = reader.ReadSingle();
                    // RatedPumpSpeed is the only 32-bit integer in this block; ImpellerDiameter
                    // above it is an unsigned 16-bit value.
                    nameplate.RatedPumpSpeed = reader.ReadInt32();
                    nameplate.RatedPumpFlow = reader.ReadSingle();
                    nameplate.RatedPumpDifferentialHead = reader.ReadSingle();
                    nameplate.RatedPumpEfficiency = reader.ReadSingle();
                    nameplate.RatedPumpAbsorbedPower = reader.ReadSingle();
                    nameplate.RatedPumpNpshR3 = reader.ReadSingle();
                }
                else
                {
                    // In the older layout RatedPumpFlow comes right after NoOfBlades, whereas the
                    // newer layout places it near the end.
                    nameplate.RatedPumpFlow = reader.ReadSingle();
                    nameplate.MaxPressure = reader.ReadSingle();
                    nameplate.MaxFluidTemp = reader.ReadSingle();
                    nameplate.HeadPressure = reader.ReadSingle();
                }

                // The CRC follows every payload field, so it lines up only if the branch above
                // consumed exactly the layout of the given version.
                nameplate.Crc = reader.ReadAndVerifyCrc();
            }
            return nameplate;
        }

        /// <summary>
        /// Builds the trend object.
        /// </summary>
        /// <param name="data">The decoded bytes used to build the trend object.</param>
        internal static List<CoMoPumpTrendData> BuildMeasurements(byte[] data, string firmwareVersion)
        {
            // Bytes are grouped by integer-dividing each index by the trend size. With a size of
            // 60, bytes 0–59 form record 0 and bytes 60–119 form record 1. Empty data gives an
            // empty list. A length that is not a multiple of the size leaves a shorter final
            // group, and that group is still passed to BuildTrend. GroupBy yields groups in order
            // of first appearance, so records come out in buffer order.
            return 
            data
                .Select((p, i) => new { Value = p, Index = i })
                .GroupBy(p => p.Index / PumpSensorParameters.GetTrendSize(firmwareVersion), p => p.Value)
                .Select(b => BuildTrend(b.ToArray(), firmwareVersion))
                .ToList();
        }

        /// <summary>
        /// Builds the trend object.  
        /// </summary>
        /// <param name="data">The decoded bytes used to build the trend object.</param>
        internal static CoMoPumpTrendData BuildTrend(byte[] data, string firmwareVersion)
        {
            // Firmware 5.4.1 and later uses the compact KPI layout; anything older goes to
            // BuildTrendBefore_5_4_1, which branches again at 5.3.3.
            if (firmwareVersion.ToVersion() >= "5.4.1".ToVersion())
                return BuildTrendAfter_5_4_1(data, firmwareVersion);
            else
                return BuildTrendBefore_5_4_1(data, firmwareVersion);
        }

        /// <summary>
        /// Builds the trend object.
        /// </summary>
        /// <param name="data">The decoded bytes used to build the trend object.</param>
        internal static CoMoPumpTrendData BuildTrendBefore_5_4_1(byte[] data, string firmwareVersion)
        {
            var result = new CoMoPumpTrendData();
            using (var reader = new BinaryReaderExt(data))
            {
                result.DateTime = reader.ReadUInt32();
                // Each raw 16-bit count is scaled by 32 × 9810 / 8192000 (about 0.03832), so a raw
                // 1000 becomes about 38.32. Axes arrive in Y, X, Z order.
                result.AccRmsVelocity = new AxisData
                {
                    Y = reader.ReadUInt16() * 32f * 9810f / 8192000f,
                    X = reader.ReadUInt16() * 32f * 9810f / 8192000f,
                    Z = reader.ReadUInt16() * 32f * 9810f / 8192000f
                };
                // Firmware 5.3.3 and later inserts three per-axis current floats (Y, X, Z) here;
                // older payloads go straight on to skin temperature.
                if (firmwareVersion.ToVersion() >= "5.3.3".ToVersion())
                {
                    result.Current = new AxisData
                    {
                        Y = reader.ReadSingle(),
                        X = reader.ReadSingle(),
                        Z = reader.ReadSingle()
                    };
                }

                result.SkinTemperature = reader.ReadSingle();
                result.RunningSpeed = reader.ReadSingle();

                // Only pre-5.3.3 payloads carry these three bearing bytes. From 5.3.3 they are
                // absent and Bearing stays unset.
                if (firmwareVersion.ToVersion() < "5.3.3".ToVersion())
                {
                    result.Bearing = new AxisData<byte>
                    {
                        Y = reader.ReadByte(),
                        X = reader.ReadByte(),
                        Z = reader.ReadByte()
                    };
                }

                result.BladeProb = reader.ReadSingle();
                result.FlowTurbulence = reader.ReadSingle();
                result.Looseness = reader.ReadSingle();
                result.Misalignment = reader.ReadSingle();
                result.Cavitation = reader.ReadSingle();
                result.Unbalance = reader.ReadSingle();
                result.Clogging = reader.ReadSingle();

                // Peak-to-peak, present from 5.3.3, is signed and read in X, Y, Z order, unlike
                // the earlier Y, X, Z groups. Each count is multiplied by 0.00048828125, so a raw
                // 2048 gives 1.0 and -1024 gives -0.5.
                if (firmwareVersion.ToVersion() >= "5.3.3".ToVersion())
                {
                    result.PeakToPeak = new AxisData()
                    {
                        X = reader.ReadInt16() * 0.00048828125f,
                        Y = reader.ReadInt16() * 0.00048828125f,
                        Z = reader.ReadInt16() * 0.00048828125f
                    };
                }

                // Time-index data and the CRC close the record in both sub-versions.
                result.TimeIndexData = reader.ReadTimeIndexData();
                result.CrcField = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        /// <summary>
        /// Decodes the 5.4.1+ trend layout in this order: timestamp, the nested vibration KPI
        /// block, velocity and temperature, running speed, and the seven fault indicators read with
        /// ReadHalf and widened to float. It then reads time index, a data-health byte and the CRC.
        /// </summary>
        private static CoMoPumpTrendData BuildTrendAfter_5_4_1(byte[] data, string firmwareVersion)
        {
            var result = new CoMoPumpTrendData();
            using (var reader = new BinaryReaderExt(data))
            {
                result.DateTime = reader.ReadUInt32();
                // ReadVibrationKpi must run directly after the timestamp. It consumes the whole
                // KPI block, so the velocity fields that follow line up.
                result.VibrationKpi = reader.ReadVibrationKpi();
                result.VelocityRmsNB = reader.ReadAxisData();
                result.VelocityRmsWB = (float)reader.ReadHalf();
                result.SkinTemperature = (float)reader.ReadHalf();
                // From 5.7.0, running speed is read with ReadSingle; earlier 5.4.1+ firmware uses
                // ReadHalf. The position of every following field therefore depends on this check.
                if (firmwareVersion.ToVersion() >= "5.7.0".ToVersion())
                {
                    result.RunningSpeed = reader.ReadSingle();
                }
                else
                {
                    result.RunningSpeed = (float)reader.ReadHalf();
                }

                result.BladeProb = (float)reader.ReadHalf();
                result.FlowTurbulence = (float)reader.ReadHalf();
                result.Looseness = (float)reader.ReadHalf();
                result.Misalignment = (float)reader.ReadHalf();
                result.Cavitation = (float)reader.ReadHalf();
                result.Unbalance = (float)reader.ReadHalf();
                result.Clogging = (float)reader.ReadHalf();

                // This layout uses the 5.4.1 time-index reader and adds a DataHealth byte before
                // the CRC; the older layout has neither.
                result.TimeIndexData = reader.ReadTimeIndexData_5_4_1();
                result.DataHealth = reader.ReadByte();
                result.CrcField = reader.ReadAndVerifyCrc();
            }

            return result;
        }

        //extensions
        private static CoMoPumpTrendData.PumpIntermediateVibrationKpi ReadVibrationKpi(this BinaryReaderExt reader)
        {
            var vibrationKpi = new CoMoPumpTrendData.PumpIntermediateVibrationKpi();
            reader.ReadTimeDomainKpis(vibrationKpi);
            vibrationKpi.SpeedHarmonicsVelocityKpi = reader.ReadBytes(44 * 4);
            vibrationKpi.SpeedHarmonicsAccelerationKpi = reader.ReadBytes(44 * 4);
            vibrationKpi.BearingKpi = reader.ReadBytes(27 * 4);
            return vibrationKpi;
        }

        /// <summary>
        /// Fills the given KPI object in place instead of returning one. Each narrow-band metric is
        /// read as per-axis data and followed by its wide-band ReadHalf value.
        /// </summary>
        private static void ReadTimeDomainKpis(this BinaryReaderExt reader, CoMoPumpTrendData.PumpIntermediateVibrationKpi vibrationKpi)
        {
            vibrationKpi.RmsAccelerationNB = reader.ReadAxisData();
            vibrationKpi.RmsAccelerationWB = (float)reader.ReadHalf();
            vibrationKpi.RmsAccelerationHF = (float)reader.ReadHalf();
            vibrationKpi.RmsDisplacementNB = reader.ReadAxisData();
            vibrationKpi.RmsDisplacementWB = (float)reader.ReadHalf();
            vibrationKpi.P2PAccelerationNB = reader.ReadAxisData();
            vibrationKpi.P2PAccelerationWB = (float)reader.ReadHalf();
            vibrationKpi.CrestFactorAccelerationNB = reader.ReadAxisData();
            vibrationKpi.CrestFactorAccelerationWB = (float)reader.ReadHalf();
            vibrationKpi.KurtosisAccelerationNB = reader.ReadAxisData();
            vibrationKpi.KurtosisAccelerationWB = (float)reader.ReadHalf();
            vibrationKpi.FormFactorAccelerationNB = reader.ReadAxisData();
            vibrationKpi.FormFactorAccelerationWB = (float)reader.ReadHalf();
            vibrationKpi.SkewenessAccelerationNB = reader.ReadAxisData();
            vibrationKpi.SkewenessAccelerationWB = (float)reader.ReadHalf();
            vibrationKpi.EarlySpdKpi1 = (float)reader.ReadHalf();
            vibrationKpi.EarlySpdKpi2 = (float)reader.ReadHalf();
            vibrationKpi.EarlySpdKpi3 = (float)reader.ReadHalf();
            // The three time-domain analysis blocks are kept as raw 8-byte arrays.
            vibrationKpi.TimeDomainAnalysis1 = reader.ReadBytes(8);
            vibrationKpi.TimeDomainAnalysis2 = reader.ReadBytes(8);
            vibrationKpi.TimeDomainAnalysis3 = reader.ReadBytes(8);
            vibrationKpi.VectorSumof3VibrationAplitudeNB = (float)reader.ReadHalf();
            vibrationKpi.VectorSumof3VibrationDirectionNB = (float)reader.ReadHalf();
        }
    }
}
