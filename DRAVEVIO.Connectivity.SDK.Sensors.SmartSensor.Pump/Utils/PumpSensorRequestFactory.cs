/*
 * Builds one chunk of a nameplate write: two fixed header bytes 0x23 0x45, the writer's sequence
 * number, then the slice of nameplateWriter.Data starting at TxByteCount with the length
 * GetNextTxByteCount gives.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors.Writers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils
{
    internal class PumpSensorRequestFactory
    {
        internal static byte[] BuildWriteNameplateRequest(NameplateWriter nameplateWriter)
        {
            using (var writer = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writer.Write((byte)0x23);
                writer.Write((byte)0x45);
                writer.Write(nameplateWriter.GetSequenceNumber());
                // The position comes only from the writer's state, so the same chunk is rebuilt
                // until TxByteCount advances.
                writer.Write(nameplateWriter.Data
                    .Skip(nameplateWriter.TxByteCount)     // Skip bytes already processed
                    .Take((int)nameplateWriter.GetNextTxByteCount())      // Process at most TxByteCount
                    .ToArray());
                return writer.ToArray();
            }
        }
    }
}
