using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Measurement HealthInterval class
    /// </summary>
    public class MeasurementHealthIntervalRequestDTO : MeasurementHealthIntervalBaseDTO
    {
        /// <value> Health Status </value>
        public AssetHealthStatus healthStatus { get; set; }
    }
}
