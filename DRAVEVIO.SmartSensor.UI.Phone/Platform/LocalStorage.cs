using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.UI.Phone.Platform
{
    /// <summary>
    /// The app's key/value store (SharedPreferences on the phone): one JSON file in the app data folder.
    /// </summary>
    public class LocalStorage : ILocalStorage
    {
        private readonly string _path;
        private readonly JObject _values;

        public LocalStorage() : this(AppData.PathOf("local-storage.json"))
        {
        }

        public LocalStorage(string path)
        {
            _path = path;
            _values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public T GetData<T>(string key)
        {
            lock (_values)
            {
                var value = _values[key];
                return value == null || value.Type == JTokenType.Null ? default(T) : value.ToObject<T>();
            }
        }

        public void PutData<T>(string key, T data)
        {
            lock (_values)
            {
                _values[key] = data == null ? JValue.CreateNull() : JToken.FromObject(data);
                var temp = _path + ".tmp";
                File.WriteAllText(temp, _values.ToString(Formatting.Indented));
                File.Move(temp, _path, true);
            }
        }
    }
}
