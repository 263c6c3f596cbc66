/*
 * Decodes raw sensor byte arrays into motor nameplate and trend-measurement models by reading
 * fields one after another with BinaryReaderExt and checking a trailing CRC. BuildNameplate
 * handles one fixed layout. BuildMeasurements cuts a buffer into trend-sized records and hands
 * each one to BuildTrend. BuildTrend picks a layout from the firmware version: versions below
 * 5.4.1 use a compact record, and later versions use a KPI-heavy record built with the
 * ReadVibrationKpi and ReadTimeDomainKpis extensions. Every reader works purely sequentially, so
 * the order of reads must match the sensor's byte layout exactly.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal static class CoMoMotorDecoder
    {
        /// <summary>
        /// Reads the fields in the exact order the sensor writes them; the position of every field
        /// depends on the reads before it.
        /// </summary>
        internal static CoMoMotorNameplate BuildNameplate(byte[] data)
        {
            var nameplate = new CoMoMotorNameplate();
            using (var reader = new BinaryReaderExt(data))
            {
                nameplate.MotorName = reader.ReadString(40);
                nameplate.SerialNumber = reader.ReadString(20);
                // One options byte packs several fields, and the bit positions passed to
                // GetBitValue and GetBitsValue must match the sensor's bit layout.
                var options = reader.ReadByte();
                nameplate.Retrofit = options.GetBitValue(0);
                nameplate.Editable = options.GetBitValue(1);
                nameplate.SelectedMotorConfig = options.GetBitsValue(2, 2);
                nameplate.MotorType = (MotorType)options.GetBitsValue(4, 4);
                // Object initializers evaluate their assignments in textual order, so the six
                // ReadSingle calls fill Power through PowerFactor in sequence, and reordering
                // these lines would swap values; all three configurations share this order.
                nameplate.MotorConfig1 = new CoMoMotorConfiguration
                {
                    Power = reader.ReadSingle(),
                    LineFrequency = reader.ReadSingle(),
                    Voltage = reader.ReadSingle(),
                    Current = reader.ReadSingle(),
                    Speed = reader.ReadSingle(),
                    PowerFactor = reader.ReadSingle()
                };
                nameplate.MotorConfig2 = new CoMoMotorConfiguration
                {
                    Power = reader.ReadSingle(),
                    LineFrequency = reader.ReadSingle(),
                    Voltage = reader.ReadSingle(),
                    Current = reader.ReadSingle(),
                    Speed = reader.ReadSingle(),
                    PowerFactor = reader.ReadSingle()
                };
                nameplate.MotorConfig3 = new CoMoMotorConfiguration
                {
                    Power = reader.ReadSingle(),
                    LineFrequency = reader.ReadSingle(),
                    Voltage = reader.ReadSingle(),
                    Current = reader.ReadSingle(),
                    Speed = reader.ReadSingle(),
                    PowerFactor = reader.ReadSingle()
                };
                // Each bearing section, drive side first and then non-drive side, is a fixed-width
                // name followed by three floats.
                nameplate.DsBearing = reader.ReadString(10);
                nameplate.DsBpfo = reader.ReadSingle();
                nameplate.DsBpfi = reader.ReadSingle();
                nameplate.DsBsf = reader.ReadSingle();
                nameplate.NdsBearing = reader.ReadString(10);
                nameplate.NdsBpfo = reader.ReadSingle();
                nameplate.NdsBpfi = reader.ReadSingle();
                nameplate.NdsBsf = reader.ReadSingle();
                // The CRC comes last, so the reader must have consumed exactly the preceding bytes
                // for the check to line up.
                nameplate.Crc = reader.ReadAndVerifyCrc();
            }

            return nameplate;
        }

        internal static List<CoMoMotorTrendData> BuildMeasurements(byte[] data, string firmwareVersion)
        {
            // Grouping by index divided by the trend size slices the buffer into consecutive
            // chunks in their original order; for example, a size of 100 on 250 bytes gives chunks
            // of 100, 100 and 50 bytes, so a short trailing chunk still reaches BuildTrend. Empty
            // data yields an empty list, a trend size of zero throws DivideByZeroException, and
            // GetTrendSize is called once per byte.
            return data.Select((p, i) => new { Index = i, Value = p })
                .GroupBy(p => p.Index / MotorSensorParameters.GetTrendSize(firmwareVersion), p => p.Value)
                .Select(b => BuildTrend(b.ToArray(), firmwareVersion))
                .ToList();
        }

        internal static CoMoMotorTrendData BuildTrend(byte[] data, string firmwareVersion)
        {
            // Compares parsed versions rather than strings, so "5.10.0" correctly ranks above
            // "5.4.1".
            return firmwareVersion.ToVersion() >= "5.4.1".ToVersion()
                ? BuildTrendAfter_5_4_1(data, firmwareVersion)
                : BuildTrendBefore_5_4_1(data, firmwareVersion);
        }

        /// <summary>
        /// Lays out the timestamp, the velocity axes, optional current, scalars, optional
        /// peak-to-peak, the rotor indices, legacy current, time-index data and the CRC; the 5.3.3
        /// checks move the current field and add peak-to-peak.
        /// </summary>
        private static CoMoMotorTrendData BuildTrendBefore_5_4_1(byte[] data, string firmwareVersion)
        {
            var trend = new CoMoMotorTrendData();
            using (var reader = new BinaryReaderExt(data))
            {
                trend.DateTime = reader.ReadUInt32();
                // Axes are read in Y, X, Z order, unlike peak-to-peak below.
                trend.AccRmsVelocity = new AxisData
                {
                    Y = reader.ReadSingle(),
                    X = reader.ReadSingle(),
                    Z = reader.ReadSingle()
                };
                if (firmwareVersion.ToVersion() >= "5.3.3".ToVersion())
                {
                    trend.Current = new AxisData
                    {
                        Y = reader.ReadSingle(),
                        X = reader.ReadSingle(),
                        Z = reader.ReadSingle()
                    };
                }
                trend.SkinTemperature = reader.ReadSingle();
                trend.LineFrequency = reader.ReadSingle();
                trend.Speed = reader.ReadSingle();
                if (firmwareVersion.ToVersion() >= "5.3.3".ToVersion())
                {
                    // Peak-to-peak comes as signed 16-bit counts scaled by 1/2048; for example, a
                    // raw value of 1024 gives 0.5 and -2048 gives -1.
                    trend.PeakToPeak = new AxisData
                    {
                        X = (float)reader.ReadInt16() * 0.00048828125f,
                        Y = (float)reader.ReadInt16() * 0.00048828125f,
                        Z = (float)reader.ReadInt16() * 0.00048828125f
                    };
                }

                trend.BrokenRotorIndex = reader.ReadUInt16();
                trend.EccentricityIndex = reader.ReadUInt16();
                // Firmware before 5.3.3 stores current here as three single bytes instead of the
                // floats read after velocity, so exactly one of the two current branches runs.
                if (firmwareVersion.ToVersion() < "5.3.3".ToVersion())
                {
                    trend.Current = new AxisData
                    {
                        Y = reader.ReadByte(),
                        X = reader.ReadByte(),
                        Z = reader.ReadByte()
                    };
                }
                trend.TimeIndexData = reader.ReadTimeIndexData();
                trend.CrcField = reader.ReadAndVerifyCrc();
            }

            return trend;
        }

        /// <summary>
        /// The 5.4.1+ record is a timestamp, the vibration KPI block, 126 opaque magnetic-flux
        /// bytes, speed and quality scalars, time-index data in the newer format, a data-health
        /// byte and the CRC.
        /// </summary>
        private static CoMoMotorTrendData BuildTrendAfter_5_4_1(byte[] data, string firmwareVersion)
        {
            var trend = new CoMoMotorTrendData();
            using (var reader = new BinaryReaderExt(data))
            {
                trend.DateTime = reader.ReadUInt32();
                trend.VibrationKpi = reader.ReadVibrationKpi();
                trend.MagneticFluxKpi = reader.ReadBytes(126);

                // From 5.7.0, speed widens from a half-precision value to a full float, which
                // shifts every later field by two bytes.
                if (firmwareVersion.ToVersion() >= "5.7.0".ToVersion())
                {
                    trend.Speed = reader.ReadSingle();
                }
                else
                {
                    trend.Speed = (float)reader.ReadHalf();
                }

                // These half-precision values are widened to float; their order fixes which value
                // lands in which property.
                trend.SpeedQuality = (float)reader.ReadHalf();
                trend.LineFrequency = (float)reader.ReadHalf();
                trend.LineQuality = (float)reader.ReadHalf();
                trend.Load = (float)reader.ReadHalf();
                trend.SkinTemperature = (float)reader.ReadHalf();
                trend.TimeIndexData = reader.ReadTimeIndexData_5_4_1();
                trend.DataHealth = reader.ReadByte();
                trend.CrcField = reader.ReadAndVerifyCrc();
            }

            return trend;
        }

        /// <summary>
        /// Reads the time-domain KPIs first and then six opaque blocks totalling 312 bytes, which
        /// are kept as raw arrays.
        /// </summary>
        private static CoMoMotorTrendData.MotorIntermediateVibrationKpi ReadVibrationKpi(this BinaryReaderExt reader)
        {
            var vibrationKpi = new CoMoMotorTrendData.MotorIntermediateVibrationKpi();
            ReadTimeDomainKpis(reader, vibrationKpi);
            vibrationKpi.SpeedDomainKpi = reader.ReadBytes(100);
            vibrationKpi.LineFrequencyKpi = reader.ReadBytes(32);
            vibrationKpi.RotorBarPassKpi = reader.ReadBytes(8);
            vibrationKpi.BrokenRotorBarKpi = reader.ReadBytes(16);
            vibrationKpi.BearingKpi = reader.ReadBytes(108);
            vibrationKpi.DynamicEccentricityKpi = reader.ReadBytes(48);
            return vibrationKpi;
        }

        /// <summary>
        /// Fills the KPI object in place, alternating per-axis narrow-band values with a single
        /// half-precision wide-band value for each metric.
        /// </summary>
        private static void ReadTimeDomainKpis(this BinaryReaderExt reader, CoMoMotorTrendData.MotorIntermediateVibrationKpi vibrationKpi)
        {
            vibrationKpi.RmsVelNB = reader.ReadAxisData();
            vibrationKpi.RmsVelWB = (float)reader.ReadHalf();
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
            // The three time-domain analysis blocks are kept as undecoded 8-byte arrays.
            vibrationKpi.TimeDomainAnalysis1 = reader.ReadBytes(8);
            vibrationKpi.TimeDomainAnalysis2 = reader.ReadBytes(8);
            vibrationKpi.TimeDomainAnalysis3 = reader.ReadBytes(8);
            vibrationKpi.VectorSumof3VibrationAplitudeNB = (float)reader.ReadHalf();
            vibrationKpi.VectorSumof3VibrationDirectionNB = (float)reader.ReadHalf();
        }
    }
}
