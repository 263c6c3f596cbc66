/*
 * Builds a T tag configuration from raw bytes and a firmware version.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    public interface ISmartSensorDecoder<T>
    {
        T BuildTagConfig(byte[] data, string firmwareVersion);
    }
}
