/*
 * Identifies kinds of sync task; each ISyncTask exposes one as its Id. The values cover adding,
 * deleting, updating and fetching data such as assets, events, plants and profiles.
 */
namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public enum ChangeLogTaskId
    {
        AddAsset,
        AddEvent,
        AddLogReport,
        AddMeasurement,
        AddOrDeletePicture,
        AddPlant,
        AddSensorFeature,
        AddRawData,
        DeleteAsset,
        GetAssets,
        GetAssetGroups,
        GetAssetTypes,
        GetConfigData,
        GetEvents,
        GetPlant,
        UpdateAID,
        UpdateAsset,
        UpdateAssetFirmware,
        UpdateBatteryLevel,
        UpdateFavorite,
        UpdatePasskey,
        UpdateProfile
    }
}
