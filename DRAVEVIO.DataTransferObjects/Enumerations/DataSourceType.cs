using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration for different value for DataSourceType DB table
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataSourceType
    {
        /// <summary>
        /// The common sensor ds
        /// </summary>
        CommonSensor_DS = 1,
        /// <summary>
        /// Numbering starts at 1, so default(DataSourceType) is 0 and names no member; RCM_4_DS is
        /// 3.
        /// </summary>
        RCM_DS = 2,
        RCM_4_DS = 3
    }
}
