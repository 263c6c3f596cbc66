using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid measurement unit standards (metric or imperial)
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MeasurementUnitStandard
    {
        /// <summary>
        /// The metric measurement unit standard
        /// </summary>
        Metric = 1,

        /// <summary>
        /// The imperial measurement unit standard
        /// </summary>   
        Imperial = 2
    }
}
