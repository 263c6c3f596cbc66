using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid data collection response messages.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataCollectionResponseMessageValue
    {
        /// <summary>
        /// The operation was successful
        /// </summary>
        Success = 0,

        /// <summary>
        /// Sensor Not found
        /// </summary>
        NotFound = 1,

        /// <summary>
        /// Bad Pass Key
        /// </summary>
        WrongPassKey = 2,

        /// <summary>
        /// Could not Connect
        /// </summary>
        CouldNotConnect = 3,

        /// <summary>
        /// No Measurement available
        /// </summary>
        NoMeasurementAvailable = 4,

        /// <summary>
        /// Invalid Parameters Provided
        /// </summary>
        InvalidParameters = 5,

        /// <summary>
        /// Internal Sensor Error
        /// </summary>
        InternalError = 999
    }
}
