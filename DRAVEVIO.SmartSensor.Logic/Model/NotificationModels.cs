using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// The custom content of a push notification.
    /// </summary>
    public class NotificationData
    {
        public NotificationType Type { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int AssetId { get; set; }
        public bool IsSilentlyProcessable { get; set; }
    }

    /// <summary>
    /// The handle of the push notification service, kept to register again after the app was killed.
    /// </summary>
    public class PushNotificationServiceHandle
    {
        public string ChannelId { get; set; }
        public string Token { get; set; }
        public string UserId { get; set; }
        public byte[] TokenBytes { get; set; }
    }
}
