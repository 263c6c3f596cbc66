/*
 * Registers name-matched AutoMapper maps that turn asset-type catalog transfer objects into app
 * models: the package drop with its asset types, properties, sensor types, configuration profiles
 * and firmware entries, plus lookup data such as measurement types, industries, manufacturers,
 * bearings, shaft heights, event-log subtypes, configuration values and countries.
 */
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    internal class AssetTypeApiProfile : Profile
    {
        public AssetTypeApiProfile()
        {
			#region AssetType

			CreateMap<AssetTypeDTO, DataModels.Responses.AssetType>();
			CreateMap<PackageDropDTO, PackageDrop>();
			CreateMap<PackageDropAssetTypeDTO, PackageDropAssetType>();
			CreateMap<PackageDropAssetPropertyDTO, PackageDropAssetProperty>();
			// The package-drop sensor type DTO maps to the general SensorTypeResponse model rather
			// than to a package-drop-specific one.
			CreateMap<PackageDropSensorTypeDTO, SensorTypeResponse>();

			CreateMap<DataTransferObjects.Measurement.MeasurementTypeDTO, MeasurementType>();
			CreateMap<PackageDropConfigurationProfileDTO, ConfigurationProfile>();
			CreateMap<DataTransferObjects.Firmware.FirmwareMeasurementTypeResponseDTO, FirmwareMeasurementTypeResponse>();

			CreateMap<DataTransferObjects.Sensor.SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();

			CreateMap<AssetPropertySuggestedValueDTO, AssetPropertySuggestedValue>();
			CreateMap<DataTransferObjects.Asset.AssetPropertyValueResponseDTO, AssetPropertyValueResponse>();
			// The only map here that produces a request model; every other entry produces a
			// response or enum model.
			CreateMap<DataTransferObjects.Asset.AssetPropertyValueRequestDTO, DataModels.Requests.AssetPropertyValueRequest>();
			CreateMap<DataTransferObjects.Measurement.MeasurementUnitGroupDTO, MeasurementUnitGroup>();
			CreateMap<AssetPropertyIdentifierValueDTO, AssetPropertyIdentifierValue>();
			CreateMap<IndustryTypeDTO, IndustryType>();
			CreateMap<ManufacturerDTO, Manufacturer>();
			CreateMap<BearingDTO, Bearing>();
			CreateMap<BearingManufacturerDetailsDTO, BearingManufacturerDetails>();
			CreateMap<ShaftHeightDTO, ShaftHeight>();
			CreateMap<DataTransferObjects.EventLog.EventLogSubTypeResponseDTO, EventLogSubTypeResponse>();
			CreateMap<DataTransferObjects.Configurations.ConfigurationValueDTO, ConfigurationValue>();
            CreateMap<DataTransferObjects.Plant.CountryDTO, Country>();

            CreateMap<PackageDropFirmwareResponseDTO, PackageDropFirmwareResponse>();
            CreateMap<PackageDropFirmwareUpgradeResponseDTO, PackageDropFirmwareUpgradeResponse>();

            // Enum pair mapped one way, from the transfer enum to the model enum.
            CreateMap<DataTransferObjects.Enumerations.AppConfigKey, DataModels.Enums.AppConfigKey>();
            #endregion
        }
    }
}
