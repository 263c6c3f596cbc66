using System;
using System.IO;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// The app's own folder on this machine: the setting SMARTSENSOR_APP_DATA, else SmartSensor under the user's local app data.
    /// </summary>
    public static class AppData
    {
        public const string FolderVariable = "SMARTSENSOR_APP_DATA";

        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrWhiteSpace(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmartSensor");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string PathOf(string fileName) => Path.Combine(Folder, fileName);
    }
}
