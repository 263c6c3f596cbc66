/*
 * Notification definition with flags for default enablement, visibility and whether it applies per
 * asset.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationResponseDTO : NotificationBaseResponseDTO
    {
        public bool isDefaultEnabled { get; set; }
        public bool isVisible { get; set; }
        public bool isAssetSpecific { get; set; }
    }
}
