namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants.Maintenance
{
    internal class Maintenance
    {
        /// <summary>
        /// Public members of an internal class stay assembly-only.
        /// </summary>
        internal const int SelfTestMicSamples7_9 = 40;

        /// <summary>
        /// The size of the result received from the device after a self-test
        /// </summary>
        public const int SelfTestResultSize = 58;
    }
}
