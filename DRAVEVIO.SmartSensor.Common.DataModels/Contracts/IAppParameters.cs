/*
 * A contract with a single member, GetAppVersion, which returns a string.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    public interface IAppParameters
    {
        string GetAppVersion();
    }
}
