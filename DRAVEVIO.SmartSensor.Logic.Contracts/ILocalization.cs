namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface ILocalization
    {
        string GetString(string key);

        void ChangeLanguage(string languageCode);
    }
}
