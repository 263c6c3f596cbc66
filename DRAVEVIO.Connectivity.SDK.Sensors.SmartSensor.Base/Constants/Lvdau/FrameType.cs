/*
 * Lvdau frame type codes; each fits in the three bits selected by Mask.FrameType.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    internal class FrameType
    {
        internal const byte None = 0x00;
        internal const byte RawData = 0x01;
        internal const byte ProcessedData = 0x02;
    }
}
