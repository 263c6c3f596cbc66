namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="SelfTestRequest"/>
    public class CoMoAdvancedSelfTestRequest
    {
        /// <summary>
        /// The sensor firmware version string (ex. 1.1.0).
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
