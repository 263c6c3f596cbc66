namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// This object has to be passed when obtaining measurements, it contains auxiliary data for the command.
    /// </summary>
    public class GenericMachineMeasurementsRequest
    {
        /// <summary>
        /// The Unix time in milliseconds when the request is made
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }

        /// <summary>
        /// The Unix time in seconds of the time of the last measurement we have.
        /// If same measurement exists on the device, then it won't be returned on the response data.
        /// </summary>
        public int LastMeasurementUnixTimeSeconds { get; set; }

        /// <summary>
        /// If New measurement it is expected as first new trend on the response data.
        /// </summary>
        public bool IsNewSelfTest { get; set; }

        /// <summary>
        /// Self test is required (it is mandatory in order to get new measurements)
        /// </summary>
        public bool IsSelfTestRequired { get; set; }

        /// <summary>
        /// true if the measurement is on demand
        /// </summary>
        public bool MeasurementOnDemand { get; set; }
    }
}
