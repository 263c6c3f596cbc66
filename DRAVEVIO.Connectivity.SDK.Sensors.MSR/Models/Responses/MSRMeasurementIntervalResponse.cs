namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    /// <summary>
    /// Passed to the listener unconverted.
    /// </summary>
    public class MSRMeasurementIntervalResponse
    {
        public int Interval { get; set; }
    }
}
