/*
 * Computes and checks a 16-bit checksum: a bit-reflected CRC with polynomial 0x8408, seeded with
 * 0xFFFF, complemented and then byte-swapped, so a final value 0x1234 is returned as 0x3412.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    internal class SensorUtils
    {
        public static bool ValidateChecksum(byte[] data, ushort expectedChecksum)
        {
            return ComputeChecksum(data) == expectedChecksum;
        }

        public static ushort ComputeChecksum(byte[] data)
        {
            int crc = 0xFFFF;
            if (data.Length == 0)
            {
                return 0;
            }

            foreach (var dataByte in data)
            {
                // Each byte is fed least significant bit first.
                int value = 0xFF & dataByte;
                for (var bit = 0; bit < 8; bit++, value >>= 1)
                {
                    if (((crc & 1) ^ (value & 1)) != 0)
                    {
                        crc = (crc >> 1) ^ 0x8408;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }

            crc = ~crc;
            crc = (crc << 8) | ((crc >> 8) & 0xFF);
            return (ushort)(crc & 0xFFFF);
        }
    }
}
