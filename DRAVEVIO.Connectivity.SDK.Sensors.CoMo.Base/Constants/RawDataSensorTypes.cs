/*
 * Internal byte-backed identifiers for raw data sources, numbered 0x01 to 0x0A, so each casts
 * straight to one byte.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal enum RawDataSensorTypes : byte
    {
        NarrowBandAccelerometer = 0x01,
        PiezoAccelerometerX = 0x02,
        PiezoAccelerometerY = 0x03,
        PiezoAccelerometerZ = 0x04,
        Temperature = 0x05,
        Magnetometer = 0x06,
        VelocityWaveform = 0x07,
        AnalogMicrophone = 0x08,
        SimultaneousAquisition = 0x09,
        DigitalMicrophone = 0x0A,
    }
}
