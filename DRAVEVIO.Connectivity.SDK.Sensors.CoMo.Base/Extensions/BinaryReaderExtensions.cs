/*
 * Reading helpers for sensor payloads: a ushort CRC checked through CoMoSensorUtils, time-index
 * bytes expanded through CoMoDecoder.GetBits, and three-axis half-precision samples. Each helper
 * advances the shared reader, so callers must invoke them in wire order.
 */
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal static class BinaryReaderExtensions
    {
        public static ushort ReadAndVerifyCrc(this BinaryReaderExt binaryReader)
        {
            // A mismatch raises SensorErrorException with ChecksumMismatch and NoError. The core
            // ReadAndVerifyCrc decides which bytes reach the validator.
            return binaryReader.ReadAndVerifyCrc(
               p => p.ReadUInt16(),
               (crc, bytes) => CoMoSensorUtils.ValidateChecksum(bytes, crc),
               () => new SensorErrorException(new CoMoError(CoMoErrorType.ChecksumMismatch, CoMoErrorCode.NoError)));
        }

        /// <summary>
        /// 5.4.0 & 5.5.0: Time Index
        /// </summary>
        internal static int[] ReadTimeIndexData(this BinaryReaderExt reader)
        {
            var rawData = reader.ReadBytes(SensorParameters.TimeIndexSize);
            return BuildTimeIndexData(rawData);
        }

        /// <summary>
        /// 5.4.1 and older
        /// </summary>
        internal static int[] ReadTimeIndexData_5_4_1(this BinaryReaderExt reader)
        {
            // The four bytes are reversed before expansion, so the last byte read contributes the
            // first values.
            var rawData = reader.ReadBytes(SensorParameters.TimeIndexSize5_4_1).Reverse();
            return BuildTimeIndexData(rawData);
        }

        private static int[] BuildTimeIndexData(System.Collections.Generic.IEnumerable<byte> rawData)
        {
            var timeIndex = rawData.SelectMany(CoMoDecoder.GetBits).ToArray();
            return timeIndex;
        }

        internal static AxisData ReadAxisData(this BinaryReaderExt reader)
        {
            // Wire order is Y, X, Z. Object initializers evaluate in source order, so reordering
            // these lines would swap axes.
            return new AxisData
            {
                Y = (float) reader.ReadHalf(),
                X = (float) reader.ReadHalf(),
                Z = (float) reader.ReadHalf()
            };
        }
    }
}
