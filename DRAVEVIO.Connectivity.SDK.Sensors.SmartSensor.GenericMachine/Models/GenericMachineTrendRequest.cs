namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// This object has to be passed when obtaining measurements, it contains auxiliary data for the command.
    /// </summary>
    public class GenericMachineTrendRequest
    {
        /// <summary>
        /// Get all trends since this date (Unix Time in seconds)
        /// For instance, if the last measurement was at time 1508515500, you
        /// would use 1508515501 so this code would return everything after
        /// 1508515500. The code will automatically add one (1) to the supplied
        /// value.
        /// A value of 0 means getting all the trends, starting with the most recent trend at the end.
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        /// Internal, so only this assembly sets it. The trend record size is looked up per firmware
        /// version, as in TrendDataCollector.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
