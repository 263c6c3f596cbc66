/*
 * Builds raw request frames for two motor writes with BinaryWriterExt. One is a single chunk of a
 * nameplate transfer. The other is the speed-magnitude RMS setting, closed by a checksum.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors.Writers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils
{
    class SmartSensorMotorRequestFactory
    {
        /// <summary>
        /// The frame is the response header, a zero byte, the writer's sequence number, then the
        /// next chunk of Data. With TxByteCount 40 and GetNextTxByteCount 18, Data[40..57] is sent.
        /// Take stops early at the end of Data.
        /// </summary>
        internal static byte[] BuildWriteNameplateRequest(NameplateWriter nameplateWriter)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(Base.Constants.Lvdau.HeaderLvdau.Response);
                bw.Write((byte) 0);
                bw.Write(nameplateWriter.GetSequenceNumber());
                bw.Write(nameplateWriter.Data
                    .Skip(nameplateWriter.TxByteCount)
                    .Take(nameplateWriter.GetNextTxByteCount())
                    .ToArray());

                return bw.ToArray();
            }
        }

        internal static byte[] BuildSpeedMagRMSRequest(SmartSensorSpeedMagRMS speedMagRms)
        {
            using (BinaryWriterExt bw = new BinaryWriterExt())
            {
                bw.Write(Base.Constants.Maintenance.HeaderMaintenance.SpeedMagRMS);
                bw.Write(speedMagRms.SpeedMagRMSSlope);
                bw.Write(speedMagRms.SpeedMagRMSOffset);
                // Skip(1) leaves the first written byte out of the checksum, and Take(8) limits it
                // to the next eight bytes. The checksum is appended after the slope and offset.
                byte[] request = bw.ToArray().Skip(1).Take(8).ToArray();
                bw.Write(SensorUtils.ComputeChecksum(request));
                return bw.ToArray();
            }
        }


    }
}
