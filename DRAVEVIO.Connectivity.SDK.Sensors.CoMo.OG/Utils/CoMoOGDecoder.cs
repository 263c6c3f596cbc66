using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils
{
    internal static class CoMoOGDecoder
    {
        internal static byte[] BuildWHMac(byte[] data)
        {
            // Returned as-is, so the caller shares the received buffer.
            return data;
        }

        internal static ushort BuildWHNetworkID(byte[] data)
        {
            // Two bytes, read by the same reader type that EncodeWHNetworkID's writer mirrors.
            using (var reader = new BinaryReaderExt(data))
            {
                return reader.ReadUInt16();
            }
        }

        /// <summary>
        /// The 128 bit join key is shown as hex, the way WirelessHART tools show it.
        /// </summary>
        internal static string BuildWHNetworkJoinKey(byte[] data)
        {
            return StringUtils.ByteArrayToString(data);
        }

        internal static string BuildWHNetworkTagName(byte[] data)
        {
            return StringUtils.ToSanitizedString(data);
        }

        /// <summary>
        /// The field order must match CoMoOGEncoder.EncodeMOSchedule: ID, profile, active flag,
        /// padding, interval, offset.
        /// </summary>
        internal static CoMoOGMOSchedule BuildMOSchedule(byte[] data)
        {
            var schedule = new CoMoOGMOSchedule();
            using (var reader = new BinaryReaderExt(data))
            {
                schedule.ScheduleID = reader.ReadByte();
                schedule.ProfileID = reader.ReadByte();
                schedule.IsActive = reader.ReadBoolean();
                reader.ReadByte(); // padding
                schedule.Interval = reader.ReadUInt32();
                schedule.TimeOffset = reader.ReadUInt32();
            }

            return schedule;
        }
    }
}
