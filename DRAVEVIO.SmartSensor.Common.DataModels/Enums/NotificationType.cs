/*
 * Notification kinds numbered 1 to 23 in declared order, with Undefined 0 as the default. Each
 * number is written explicitly, so a member's value does not depend on where it is declared.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum NotificationType
    {
        Undefined = 0,
        UserAddedToGroup = 1,
        LoadMeasurementAlert = 2,
        LoadMeasurementAlarm = 3,
        SubscriptionExpirationReminder = 4,
        MeasurementTakenReminder = 5,
        UserJoinedOrganizationInfo = 6,
        UserOrganizationChange = 7,
        RawDataCollected = 8,
        AssetNameplateDataEdited = 9,
        AssetDecommissioned = 10,
        AssetCommissioned = 11,
        LowBatteryCapacity = 12,
        LoadMeasurementNotification = 13,
        TransferAssetToGroup = 14,
        AssetNormalOperationStatus = 15,
        SensorReplaced = 16,
        SubscriptionExpired = 17,
        LoadMeasurementComplete = 18,
        OfflineSync = 19,
        Event = 20,
        AlarmCleared = 21,
        AlarmRaised = 22,
        NoteAdded = 23
    }
}
