/*
 * Identifiers of processed Lvdau frames, each small enough for the five bits kept by Mask.FrameId;
 * 0x0B is not assigned here. None (0x00) has the same value as FrameType.None and FrameRawId.None.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    internal class FrameProcessedId
    {
        internal const byte None = 0x00;
        internal const byte CumulativeRead = 0x01;
        internal const byte TrendRead = 0x02;
        internal const byte TimeWrite = 0x03;
        internal const byte NameplateRead = 0x04;
        internal const byte NameplateWrite = 0x05;
        internal const byte MacRead = 0x06;
        internal const byte FirmwareRead = 0x07;
        internal const byte ConfigRead = 0x08;
        internal const byte ConfigWrite = 0x09;
        internal const byte UidRead = 0x0A;
        internal const byte TrendOnDemand = 0x0C;
        internal const byte WriteCalibratedData = 0x0D;
        internal const byte ReadCalibratedData = 0x0E;
    }
}
