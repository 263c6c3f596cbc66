/*
 * Describes one KPI key: its key string, description and data type name.
 */
namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    public class TimeBasedKPIKeyDTO : BaseDTO
    {
        public string key { get; set; }
        public string description { get; set; }
        public string dataType { get; set; }
    }
}
