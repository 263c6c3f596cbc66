using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Define the enum object for notification channel
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationChannel
    {
        /// <summary>
        /// Email channel
        /// </summary>
        Email = 1,

        /// <summary>
        /// Push channel
        /// </summary>
        Push = 2,

        /// <summary>
        /// Webhook channel
        /// </summary>
        Webhook = 3
    }
}
