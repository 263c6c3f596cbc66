/*
 * Reads a 16-bit CRC and checks it with SensorUtils.ValidateChecksum, throwing a
 * SensorErrorException with Lvdau error code 309 when the check fails.
 */
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions
{
    internal static class BinaryReaderExtensions
    {
        public static ushort ReadAndVerifyCrc(this BinaryReaderExt binaryReader)
        {
            // The lambda's first argument is passed to ValidateChecksum as its second argument.
            return binaryReader.ReadAndVerifyCrc(p => p.ReadUInt16(),
                (crc, bytes) => SensorUtils.ValidateChecksum(bytes, crc),
                () => new SensorErrorException(new CommandError(CommandErrorType.Lvdau) {Code = 309}));
        }
    }
}
