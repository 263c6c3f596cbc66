/*
 * Holds the sizes of self-test data, with the result size picked by firmware version.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants.Maintenance
{
    internal class Maintenance
    {
        internal const int SelfTestMicSamples7_8 = 3072;
        internal const int SelfTestMicSamples7_9 = 40;

        /// <summary>
        /// 3072 samples × 4 = 12288 bytes.
        /// </summary>
        internal const int SelfTestMicSize7_8 = SelfTestMicSamples7_8 * 4;

        internal const int SelfTestResultSize7_8 = 12306;
        internal const int SelfTestResultSize7_9 = 58;

        /// <summary>
        /// This is an exact string match. Only "7.8" gets 12306, and every other string gets 58.
        /// </summary>
        internal static int GetSelfTestSize(string firmwareVersion)
            => firmwareVersion == Firmware.Version7_8 ? SelfTestResultSize7_8 : SelfTestResultSize7_9;
    }
}
