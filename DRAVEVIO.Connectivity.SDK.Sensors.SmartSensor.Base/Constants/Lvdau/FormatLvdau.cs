namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    /// <summary>
    /// These are byte counts. Data-ready notifications carry one status byte, while requests and
    /// responses each carry three.
    /// </summary>
    internal class FormatLvdau
    {
        /// <summary>
        /// Total status bytes for notifcations.
        /// </summary>
        internal const int DataReadyStatusBytes = 0x01;

        /// <summary>
        /// Total status bytes for responses.
        /// </summary>
        internal const int ResponseStatusBytes = 0x03;

        /// <summary>
        /// Total status bytes for requests.
        /// </summary>
        internal const int RequestStatusBytes = 0x03;
    }
}
