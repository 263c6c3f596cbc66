namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Constants.Maintenance
{
    /// <summary>
    /// Constants Maintenance.
    /// </summary>
    internal class Maintenance
    {
        #region "Size Constants"
        /// <summary>
        /// Self Test Mic Samples Size for v7.9
        /// </summary>
        internal const int SelfTestMicSamples7_9 = 40;

        /// <summary>
        /// Self test result size.
        /// </summary>
        public const int SelfTestResultSize = 58;
        #endregion
    }
}
