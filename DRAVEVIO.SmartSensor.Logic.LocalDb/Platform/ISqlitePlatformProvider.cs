/*
 * Declares how the database file path is obtained, as a plain string.
 */
namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Platform
{
    public interface ISqlitePlatformProvider
    {
        string GetDatabasePath();
    }
}
