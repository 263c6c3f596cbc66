using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining possible replies for the sensor to DataCollectionRequest.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataCollectionRequestValue
    {
        /// <summary>
        /// Default - Undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// The pending response value.
        /// </summary>
        Pending,

        /// <summary>
        /// The completed response value.
        /// </summary>
        Completed,

        /// <summary>
        /// The error response value.
        /// </summary>
        Error
    }
}
