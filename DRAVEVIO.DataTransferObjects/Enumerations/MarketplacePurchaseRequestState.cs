using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration class defining different states of marketplace purchase request.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MarketplacePurchaseRequestState
    {
        /// <summary>
        /// Initial state once the request is sent to support
        /// </summary>
        SentToSupport = 1,

        /// <summary>
        /// Contract has been successfully configured
        /// </summary>
        Configured = 2
    }
}
