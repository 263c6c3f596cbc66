/*
 * Fields shared by notification responses: the type enum, its display name and description, and
 * the channel enum.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationBaseResponseDTO : BaseDTO
    {
        public NotificationType notificationType { get; set; }
        public string notificationTypeName { get; set; }
        public string notificationDescription { get; set; }
        public NotificationChannel notificationChannel { get; set; }
    }
}
