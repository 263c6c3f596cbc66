/*
 * A user's notification that extends the base with a channel and that channel's key-value
 * settings.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class UserNotificationResponseDTO : NotificationBaseResponseDTO
    {
        /// <summary>
        /// This is a separate member from the inherited notificationChannel.
        /// </summary>
        public NotificationChannel channel { get; set; }
        public IList<NotificationChannelPropertiesDTO> channelProperties { get; set; }

    }
}
