using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers
{
    /// <summary>
    /// A <see cref="Dictionary{String, T}">Dictionary <string,object></see> that implements <see cref="INotifyPropertyChanged">INotifyPropertyChanged</see>.    
    /// </summary>
    public class ObservableDictionary : ObservableDictionary<object>
    {
    }
    /// <summary>
    /// A <see cref="Dictionary{String,T}">Dictionary</see> that implements <see cref="INotifyPropertyChanged">INotifyPropertyChanged</see>.    
    /// </summary> 
    public class ObservableDictionary<T> : NotifyPropertyChanged
        where T : class
    {
        private readonly Dictionary<string, T> _dictionary = new Dictionary<string, T>();

        /// <summary>
        /// Get value of a specified key and cast it to the requested return type if the
        /// stored value isn't null and is of that type, otherwise return null
        /// </summary>
        /// <typeparam name="T2"></typeparam>
        /// <param name="propertyName">Key or property name of the key/value pair.</param>
        /// <returns>Return T2 or null</returns>
        public T2 Get<T2>([CallerMemberName] string propertyName = null)
            where T2 : T
        {
            // With the CallerMemberName default, a property getter reads the entry named after
            // itself. A missing key, a null name or another type yields default.
            var baseObj = this[propertyName];
            return baseObj is T2 obj ? obj : default(T2);
        }

        /// <summary>
        /// Set value of a specified key and cast it to the requested stored type
        /// </summary>
        /// <typeparam name="T2"></typeparam>
        /// <param name="value">value, cannot be null</param>
        /// <param name="propertyName">Key or property name of the key/value pair.</param>
        public void Set<T2>(T2 value, [CallerMemberName] string propertyName = null)
            where T2 : T
        {
            // A null name is ignored, so nothing is stored and no event is raised.
            if (propertyName != null)
            {
                this[propertyName] = value;
            }
        }

        private void InvokeMapChanged(string key, object oldValue)
        {
            OnPropertyChanged(key, oldValue);
        }

        /// <summary>
        /// Keys are keyObj.ToString(); get returns null for a null or missing key.
        /// </summary>
        private T this[object keyObj]
        {
            get
            {
                if (keyObj != null)
                {
                    var key = keyObj.ToString();
                    if (_dictionary.ContainsKey(key)) return _dictionary[key];
                }
                return null;
            }
            set
            {
                if (keyObj != null)
                {
                    var key = keyObj.ToString();
                    // Replacing raises the event even when the new value equals the old one,
                    // passing the previous value.
                    if (_dictionary.ContainsKey(key))
                    {
                        var oldValue = _dictionary[key];
                        _dictionary[key] = value;
                        InvokeMapChanged(key, oldValue);
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified key/value pair.
        /// </summary>
        /// <param name="key">Key of the key/value pair to be added.</param><param name="value">Value of the key/value pair to be added.</param>
        private void Add(string key, T value)
        {
            // New keys report a null old value, so listeners can't tell a first write from
            // replacing a stored null.
            _dictionary.Add(key, value);
            InvokeMapChanged(key, null);
        }
    }
}
