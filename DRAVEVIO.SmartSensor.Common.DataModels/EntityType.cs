/*
 * Lists entity kinds numbered from Asset 0 to RawData 16. The later members are aliases that share
 * a value with a primary member and compare equal to it, so ToString on a shared value may give
 * any of its names.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels
{
    /// <summary>
    /// This enum must be in sync with the EntityType in the backend.
    /// MeasuremnetThreshold is used for AlarmDiscrepancy only thus here isn't included
    /// </summary>
    public enum EntityType
    {
        Asset,
        AssetGroup, 
        AssetType,
        AuthenticationID,
        ConfigData,
        Events, 
        Favorite, 
        Firmware, 
        LogReport,
        Measurement,
        Passkey, 
        Picture,
        Plant,
        Profile,
        SensorFeature,
        BroadcastNotification,
        RawData,
        AppLog = LogReport,
        MeasurementComment = LogReport,
        ClientConfigData = ConfigData,
        Event = Events,
        EventLog = Events,
        Feature = SensorFeature,
        AssetPicture = Picture,
        CompleteRawData = RawData,
        TimeBasedKPI = RawData,
        AssetIdentificationData = AuthenticationID,
        SensorAuthenticationID = AuthenticationID,
        PassKeys = Passkey,
        SensorPassKey = Passkey,
        AssetFirmware = Firmware,
        AssetFirmwareVersion = Firmware,
        UserProfile = Profile,
        AssetFavouriteState = Favorite,
        Broadcast = BroadcastNotification,
        /// <summary>
        /// These two take new numbers past RawData: 16 + 1 = 17 and 16 + 2 = 18.
        /// </summary>
        FirmwareUpdate = RawData + 1,
        MeasurementPackage = RawData + 2
    }
}
