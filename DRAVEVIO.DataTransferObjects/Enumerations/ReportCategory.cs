using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Available category to query a report 
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportCategory
    {
        /// <summary>
        /// Default - Undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Report according to AssetType
        /// </summary>
        AssetType = 1,

        /// <summary>
        /// Report according to Organization
        /// </summary>
        Organization = 2
    }
}
