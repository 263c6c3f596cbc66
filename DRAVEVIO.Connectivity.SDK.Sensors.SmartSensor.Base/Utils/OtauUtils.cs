/*
 * Parses the header of an OTAU firmware image into an OtauFileHeader, reading the first 19 bytes
 * big-endian. These hold a four-byte code that must equal OTAU ignoring case, a firmware version,
 * an options byte, a seconds timestamp and the image size. Any failure returns null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using System;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    public static class OtauUtils
    {
        public static OtauFileHeader DecodeFileHeader(byte[] fileContent)
        {
            try
            {
                var otauFileHeader = new OtauFileHeader();
                var headerBytes = fileContent.Take(19).ToArray();

                using (var reader = new BinaryReaderExt(headerBytes, EndianRule.MostSignificantBytes))
                {
                    var headerCodeBytes = reader.ReadBytes(4);
                    var headerCode = StringUtils.ToString(headerCodeBytes);
                    if (!IsValidHeaderCode(headerCode))
                    {
                        return null;
                    }

                    var fwVersionStart = reader.ReadBytes(3);
                    // A dot in the second byte marks a short three-character version such as
                    // "1.2", giving a 16-byte header (4+3+1+4+4); otherwise six characters are
                    // read and the header is 19 bytes.
                    if (fwVersionStart[1] == '.')
                    {
                        otauFileHeader.FirmwareVersion = StringUtils.ToString(fwVersionStart);
                        otauFileHeader.HeaderSize = 16;
                    }
                    else
                    {
                        var fwVersionEnd = reader.ReadBytes(3);
                        var concat = fwVersionStart.Concat(fwVersionEnd);
                        otauFileHeader.FirmwareVersion = StringUtils.ToString(concat.ToArray());
                        otauFileHeader.HeaderSize = 19;
                    }

                    var updateOptions = reader.ReadByte();
                    // Low seven bits are the erase options, the top bit the application type: 0x83
                    // gives erase options 3 and type 1.
                    otauFileHeader.EraseOptions = (byte)(updateOptions & 0x7f);
                    otauFileHeader.ApplicationType = (byte)((updateOptions >> 7) & 0x01);

                    var unixtime = reader.ReadInt32();
                    // Seconds become milliseconds in a long, so the multiplication cannot
                    // overflow.
                    otauFileHeader.Timestamp = unixtime * 1000L;

                    otauFileHeader.ImageSize = reader.ReadInt32();
                }

                return otauFileHeader;
            }
            catch (Exception e)
            {
                // Any exception, including the one Take throws on a null array, is logged and null
                // returned.
                LogUtils.Log(e.ToString(), LogLevel.Error);
            }

            return null;
        }

        private static bool IsValidHeaderCode(string headerCode)
        {
            return "OTAU".Equals(headerCode.ToUpperInvariant());
        }

    }
}
