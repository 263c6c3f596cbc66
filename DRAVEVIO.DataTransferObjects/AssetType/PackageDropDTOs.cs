using DRAVEVIO.DataTransferObjects.Configurations;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetTypeDTO : BaseDTO
    {
        public int assetTypeID { get; set; }
        public string assetTypeName { get; set; }
    }

    /// <summary>
    /// Bundles lookup lists. Every list is null until assigned.
    /// </summary>
    public class PackageDropDTO : BaseDTO
    {
        public IList<PackageDropAssetTypeDTO> assetTypes { get; set; }
        public IList<IndustryTypeDTO> industryTypes { get; set; }
        public IList<ManufacturerDTO> manufacturers { get; set; }
        public IList<ShaftHeightDTO> shaftHeights { get; set; }
        public IList<BearingDTO> bearings { get; set; }
        public IList<ConfigurationValueDTO> configurations { get; set; }
        public IList<PackageDropSensorTypeDTO> sensorTypes { get; set; }
        public IList<CountryDTO> countries { get; set; }
        public IList<PackageDropFirmwareUpgradeResponseDTO> firmwareUpgradeCompatibility { get; set; }
    }

    public class PackageDropAssetTypeDTO : AssetTypeDTO
    {
        public IList<PackageDropAssetPropertyDTO> assetProperties { get; set; }
        /// <summary>
        /// Dictionary keys are EventLogType values, which become JSON property names when
        /// serialized.
        /// </summary>
        public Dictionary<EventLogType, List<EventLogSubTypeResponseDTO>> eventLogSubTypes { get; set; }
    }

    public class PackageDropAssetPropertyDTO : BaseDTO
    {
        public int assetTypeID { get; set; }
        public string assetPropertyDescription { get; set; }
        public int assetPropertySequenceNr { get; set; }
        public bool isMandatory { get; set; }
        public string assetPropertyDataType { get; set; }
        public string assetPropertyControlType { get; set; }
        public bool isEnabled { get; set; }
        public string measurementUnitGroupName { get; set; }
        public IList<AssetPropertyIdentifierValueDTO> availableValues { get; set; }
        public string assetPropertyType { get; set; }
        public string assetPropertyName { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public IList<AssetPropertySuggestedValueDTO> suggestedValues { get; set; }
        public int assetPropertyPrecision { get; set; }
        public IList<string> assetPropertyGroups { get; set; }
        public string validationExpression { get; set; }
        public string validationDescription { get; set; }
    }

    public class PackageDropSensorTypeDTO : BaseDTO
    {
        public int sensorTypeID { get; set; }
        public string sensorTypeName { get; set; }
        public string description { get; set; }
        public IList<SensorPropertyValueResponseDTO> typeProperties { get; set; }
        public IList<PackageDropConfigurationProfileDTO> configurationProfiles { get; set; }
    }

    public class PackageDropConfigurationProfileDTO : BaseDTO
    {
        public int configurationProfileID { get; set; }
        public string configurationProfileName { get; set; }
        public bool isVisible { get; set; }
        /// <summary>
        /// Held as a string; comparing it against a firmware version needs parsing first.
        /// </summary>
        public string minimumFirmwareVersion { get; set; }
        public int assetTypeID { get; set; }
        public string assetTypeName { get; set; }
        public string assetTypeDescription { get; set; }
        /// <summary>
        /// Typed as object, so this type does not fix its shape. Newtonsoft hands back a JToken
        /// when deserializing.
        /// </summary>
        public object connectionData { get; set; }
        /// <summary>
        /// Firmware resolves as a sibling namespace under DRAVEVIO.DataTransferObjects.
        /// </summary>
        public IList<Firmware.FirmwareMeasurementTypeResponseDTO> measurementTypes { get; set; }
    }

    public class PackageDropFirmwareResponseDTO : BaseDTO
    {
        public int sensorTypeID { get; set; }
        public string firmwareVersion { get; set; }
    }

    /// <summary>
    /// Inherits sensorTypeID and firmwareVersion. compatibilityList holds further sensor/firmware
    /// pairs.
    /// </summary>
    public class PackageDropFirmwareUpgradeResponseDTO : PackageDropFirmwareResponseDTO
    {
        public IList<PackageDropFirmwareResponseDTO> compatibilityList { get; set; }
    }

    public class AssetPropertySuggestedValueDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public string assetPropertyValue { get; set; }
        /// <summary>
        /// Reuses the asset response type, so suggested values carry the same fields as asset
        /// properties.
        /// </summary>
        public IList<Asset.AssetPropertyValueResponseDTO> relatedProperties { get; set; }
    }

    public class IndustryTypeDTO : BaseDTO
    {
        public int industryTypeID { get; set; }
        public string industryTypeName { get; set; }
    }

    public class ManufacturerDTO : BaseDTO
    {
    }

    public class BearingDTO : BaseDTO
    {
    }

    public class BearingManufacturerDetailsDTO : BaseDTO
    {
    }

    public class ShaftHeightDTO : BaseDTO
    {
    }
}
