/*
 * Keeps each property in the inherited string-keyed dictionary, using the property's own name as
 * key. A missing entry reads as null, and a setter raises a change notification that carries the
 * previous value.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class AssetImageSet : ObservableDictionary, IAssetImageSet
    {        
        public string UniqueID
        {
            get => Get<string>();
            set => Set(value);
        }

        public object AssetImageSource
        {
            get => Get<object>();
            set => Set(value);
        }

        public object NameplateImageSource
        {
            get => Get<object>();
            set => Set(value);
        }
    }
}
