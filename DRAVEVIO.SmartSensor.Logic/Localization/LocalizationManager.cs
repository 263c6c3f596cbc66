using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.Localization
{
    /// <summary>
    /// The app's texts, read from the strings resource (English) of this assembly; a missing key reads as null.
    /// </summary>
    public class LocalizationManager : ILocalization
    {
        private const string ResourceName = "DRAVEVIO.SmartSensor.Logic.strings.json";

        private readonly Dictionary<string, string> _strings;

        public LocalizationManager()
        {
            // The resource name has to match the embedded resource. If none is found,
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            using (var stream = typeof(LocalizationManager).Assembly.GetManifestResourceStream(ResourceName))
            using (var reader = new StreamReader(stream))
                _strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
        }

        public string Language { get; private set; } = "en";

        public string GetString(string key)
        {
            if (key == null) return null;
            return _strings.TryGetValue(key, out var text) ? text : null;
        }

        /// <summary>
        /// Only the language code and the cultures change. GetString keeps reading the same loaded
        /// strings.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode)) return;
            Language = languageCode;
            // Sets the UI culture of the current thread and the default UI culture for new
            // threads.
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo(languageCode);
        }
    }
}
