using System;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils
{
    internal static class CoMoOGEncoder
    {
        internal static byte[] EncodeWirelessHartConfig(byte[] whMac)
        {
            // The result is always WHMacFullSize bytes. Shorter input is zero-padded at the end
            // and longer input is cut off.
            var data = new byte[OGSensorParameters.WHMacFullSize];
            Array.Copy(whMac, data, Math.Min(whMac.Length, data.Length));
            return data;
        }

        internal static byte[] EncodeWHNetworkID(ushort networkID)
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(networkID);
                return writer.ToArray();
            }
        }

        internal static byte[] EncodeWHNetworkJoinKey(string joinKey)
        {
            // The hex text is converted to a fixed WHNetworkJoinKeySize buffer.
            return StringUtils.HexStringToByteArray(joinKey, OGSensorParameters.WHNetworkJoinKeySize);
        }

        internal static byte[] EncodeWHNetworkTagName(string tagName)
        {
            // The tag name is stored in a fixed WHNetworkTagNameSize buffer.
            return StringUtils.StringToBytes(tagName, OGSensorParameters.WHNetworkTagNameSize);
        }

        internal static byte[] EncodeMOSchedule(CoMoOGMOSchedule schedule)
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(schedule.ScheduleID);
                writer.Write(schedule.ProfileID);
                writer.Write(schedule.IsActive);
                // The padding byte puts Interval at offset 4 and TimeOffset at offset 8, the
                // positions BuildMOSchedule reads.
                writer.Write((byte)0); // padding
                writer.Write(schedule.Interval);
                writer.Write(schedule.TimeOffset);
                return writer.ToArray();
            }
        }
    }
}
