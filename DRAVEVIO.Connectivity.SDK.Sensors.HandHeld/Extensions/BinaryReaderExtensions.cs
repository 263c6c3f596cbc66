using System.Linq;

using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions {
    internal static class BinaryReaderExtensions {
        public static ushort ReadAndVerifyCrc(this BinaryReaderExt binaryReader) =>
            binaryReader.ReadAndVerifyCrc(p => p.ReadByte(), (crc, bytes) => VerifyLrc(crc, bytes), () => new SensorErrorException(new HandHeldError(HandHeldErrorType.LrcFailure)));

        /// <summary>
        /// XOR of every byte after the 3-byte header, seeded with 0x1A. For example, 0x01 and 0x02
        /// after the header give 0x1A^0x01^0x02 = 0x19.
        /// </summary>
        private static bool VerifyLrc(byte lrc, byte[] bytes) {
            // Matches SensorConstants.HeaderSize.
            int headerSize = 3;
            
            var afterHeaderBytes = bytes.Skip(headerSize);

            int crc = 0x1A;
            foreach(var singleByte in afterHeaderBytes) {
                crc ^= singleByte;
            }

            return crc == lrc;
        }
    }
}
