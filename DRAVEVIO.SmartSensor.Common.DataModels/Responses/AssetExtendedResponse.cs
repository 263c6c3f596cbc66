using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// An asset with its sensor as the app keeps it, plus the state the screens show (range, communication, status, pictures).
    /// </summary>
    public class AssetExtendedResponse : AssetSensorResponse, ISensorInformation, IAssetImageSet, INotifyPropertyChanged
    {
        /// <summary>
        /// Only these five display fields raise PropertyChanged. All other properties, inherited or
        /// declared here, are auto-properties and change without notice.
        /// </summary>
        private SensorRange _sensorRange;
        private bool _isCommunicating;
        private string _measurementStatus;
        private object _assetImageSource;
        private object _nameplateImageSource;

        public event PropertyChangedEventHandler PropertyChanged;

        public string PlantUniqueID { get; set; }
        public bool IsGroup { get; set; }
        public bool IsDeleted { get; set; }
        public string AssetInfo { get; set; }
        public string AuthenticationPassKey { get; set; }
        public List<AssetPictureResponse> AssetPictures { get; set; }
        public List<string> Labels { get; set; }
        public List<ConditionIndex> Condition { get; set; }

        public SensorRange SensorRange
        {
            get => _sensorRange;
            set => SetProperty(ref _sensorRange, value);
        }

        public bool IsCommunicating
        {
            get => _isCommunicating;
            set => SetProperty(ref _isCommunicating, value);
        }

        public string MeasurementStatus
        {
            get => _measurementStatus;
            set => SetProperty(ref _measurementStatus, value);
        }

        /// <summary>
        /// Typed as object so this data model doesn't depend on a UI image type.
        /// </summary>
        public object AssetImageSource
        {
            get => _assetImageSource;
            set => SetProperty(ref _assetImageSource, value);
        }

        public object NameplateImageSource
        {
            get => _nameplateImageSource;
            set => SetProperty(ref _nameplateImageSource, value);
        }

        /// <summary>
        /// Equal values under EqualityComparer&lt;T&gt;.Default skip both the write and the event.
        /// CallerMemberName supplies the calling property's name, so each setter must call this
        /// directly.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            // Raised after the field is written, so handlers read the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
