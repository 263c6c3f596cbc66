using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining possible types of data.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataType
    {
        /// <summary>
        /// The decimal value indicator.
        /// </summary>
        Decimal = 1,

        /// <summary>
        /// The date time value indicator.
        /// </summary>
        DateTime = 2,

        /// <summary>
        /// The boolean value indicator.
        /// </summary>
        Boolean = 3,

        /// <summary>
        /// The string value indicator.
        /// </summary>
        String = 4,

        /// <summary>
        /// The identifier value indicator.
        /// </summary>
        Identifier = 5,

        /// <summary>
        /// The epoch time value indicator
        /// </summary>
        EpochTime = 6,

        /// <summary>
        /// The integer value indicator.
        /// </summary>
        Integer = 7
    }
}
