/*
 * Notification request made of a template string and a list of key-value properties.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class UserNotificationRequestDTO : BaseDTO
    {
        public IList<KeyValueRequestDTO> properties { get; set; }
        public string template { get; set; }
    }
}
