namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// Sent by SetPlatformEnvironment to SetCommonSensorEnvironmnetAsync.
    /// </summary>
    public class MSRPlatformEnvironmentRequest
    {
        public string ApiKey { get; set; }

        public string Url { get; set; }
    }
}
