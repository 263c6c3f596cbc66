using DRAVEVIO.DataTransferObjects.Enumerations;


namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Full detail of health DTO
    /// </summary>
    public class HealthStatusDTO
    {
        /// <value> Health status code</value>
        public AssetHealthStatus healthCode { get; set; }
        /// <value> Health status hex color</value>
        public string healthColor { get; set; }
    }
}
