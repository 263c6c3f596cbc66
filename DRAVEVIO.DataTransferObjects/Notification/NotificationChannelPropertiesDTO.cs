/*
 * A string key and value that describe one setting of a channel.
 */
namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationChannelPropertiesDTO
    {
        public string  propertyKey { get; set; }
        public string propertyValue { get; set; }
    }
}
