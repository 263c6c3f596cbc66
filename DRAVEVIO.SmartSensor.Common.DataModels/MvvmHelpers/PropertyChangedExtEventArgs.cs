using System.ComponentModel;

namespace DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers
{
    /// <summary>
    /// This class is used to notify that the values of a dictionary has changed.
    /// </summary>
    public class PropertyChangedExtEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Carries the value from before the change alongside the name, so a handler can compare
        /// old and new without keeping its own copy.
        /// </summary>
        public PropertyChangedExtEventArgs(string propertyName, object oldValue) : base(propertyName) => OldValue = oldValue;

        /// <summary>
        /// Value of the changed item before it was changed.
        /// </summary>
        public object OldValue { get; }
    }
}
