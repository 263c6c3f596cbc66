/*
 * Field names for a notification's title, body, type, asset id and user id, stored as "title",
 * "body", "type", "assetID" and "userID".
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class NotificationPropertyConstants
    {
        public const string NotificationTitle = "title";
        public const string NotificationMessage = "body";
        public const string NotificationType = "type";
        public const string NotificationAssetId = "assetID";
        public const string NotificationUserId = "userID";
    }
}
