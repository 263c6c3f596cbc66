namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// Null means no health score; the range 1 to 10 is not enforced here.
    /// </summary>
    public class TimeBasedKPIValueResponseDTO : TimeBasedKPIValueBaseDTO
    {
        /// <summary>
        /// Sensor health status based from 1 to 10 , where 10 is the best and healthiest
        /// </summary>
        public int? healthStatus { get; set; }
    }
}
