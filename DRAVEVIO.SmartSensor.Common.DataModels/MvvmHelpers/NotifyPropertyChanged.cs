using System.ComponentModel;

namespace DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers
{
    /// <summary>
    /// Base class that raises <see cref="INotifyPropertyChanged.PropertyChanged"/> with the old value of the property.
    /// </summary>
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName, object oldValue = null)
        {
            // Listeners can cast the args to PropertyChangedExtEventArgs to read the old value,
            // which is null when none is given.
            PropertyChanged?.Invoke(this, new PropertyChangedExtEventArgs(propertyName, oldValue));
        }
    }
}
