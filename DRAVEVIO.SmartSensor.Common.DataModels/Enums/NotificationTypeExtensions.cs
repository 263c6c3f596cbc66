/*
 * Extension helpers for NotificationType. One tests membership in a fixed two-member set. The
 * other turns a numeric string into a defined enum member, or Undefined when it can't.
 */
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public static class NotificationTypeExtensions
    {
        private static readonly NotificationType[] _silentlyProcessableTypes = new []{
            NotificationType.UserOrganizationChange,
            NotificationType.LoadMeasurementComplete
        };

        public static bool IsSilentlyProcessable(this NotificationType type)
        {
            return _silentlyProcessableTypes.Contains(type);
        }

        public static NotificationType ToNotificationType(this string notificationTypeId)
        {
            // Both checks are needed. A string like "abc" or null fails the parse, and a number
            // that parses but names no declared member also falls through to Undefined.
            if (int.TryParse(notificationTypeId, out var idAsInt)
                && Enum.IsDefined(typeof(NotificationType), idAsInt))
            {
                return (NotificationType)idAsInt;
            }

            return NotificationType.Undefined;
        }
    }
}
