/*
 * Raw Lvdau frame identifiers: values 1 to 5 match the RawFrameId of the RawSampling entries,
 * while RawTrendData (6) has no such entry.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    internal class FrameRawId
    {
        internal const byte None = 0x00;
        internal const byte Michrophone = 0x01;
        internal const byte Magnetometer = 0x02;
        internal const byte Accelerometer = 0x03;
        internal const byte TemperatureSensor = 0x04;
        internal const byte BatteryVoltage = 0x05;
        internal const byte RawTrendData = 0x06;
    }
}
