using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// The app's database file, in the app data folder.
    /// </summary>
    public class SqlitePlatformProvider : ISqlitePlatformProvider
    {
        public string GetDatabasePath() => AppData.PathOf("SmartSensor.db3");
    }
}
