using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    /// <summary>
    /// What a firmware version supports, as its details from the backend list it.
    /// </summary>
    public static class FirmwareDetailsExtensions
    {
        public static bool HasFirmwareUpdateClearFlag(this FirmwareDetailsResponse firmwareDetails, FirmwarePropertyType propertyType)
        {
            var property = firmwareDetails?.FirmwareProperties?.FirstOrDefault(p => p.PropertyType == propertyType);
            // A property that is present with no value counts as set. Otherwise its text is read
            // as a flag, e.g. "1" or "true". An absent property is false.
            return property != null && (property.PropertyValue == null || ParseUtils.ParseBoolean(property.PropertyValue.ToString()));
        }

        public static bool IsFeatureSupported(this FirmwareDetailsResponse firmwareDetails, string featureKey)
        {
            // Unlisted features are unsupported, as are listed but disabled ones.
            return firmwareDetails?.SensorFeatures?.Any(p => p.FeatureTypeKey == featureKey && p.IsEnabled) ?? false;
        }

        public static bool IsAssetPropertySupported(this FirmwareDetailsResponse firmwareDetails, string assetPropertyType)
        {
            // The default here is the opposite: a type that is not listed, or missing details,
            // counts as supported.
            return firmwareDetails?.MeasurementTypes?.FirstOrDefault(p => p.MeasurementTypeCode == assetPropertyType)?.IsEnabled ?? true;
        }
    }
}
