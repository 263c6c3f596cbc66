/*
 * Registers the AutoMapper type maps that convert asset, sensor, firmware, condition-index and
 * sensor-feature data between the service's transfer objects and the app's request and response
 * models. Most pairs are filled by matching member names, but a pair with a ConvertUsing converter
 * is built entirely by that converter instance instead. Response maps run from transfer object to
 * model and request maps from model to transfer object. A few maps convert between the app's own
 * models, so one loaded asset record can become an add or edit request and an edit request can
 * become an asset record again.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using AutoMapper;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Internal, so only code in this assembly can construct it; every map is registered in the
    /// constructor, so all of them exist as soon as an instance is added to a mapper configuration.
    /// </summary>
    internal class AssetApiProfile : Profile
    {
        public AssetApiProfile()
        {
            #region Asset

            // Enum pair mapped one way only, from the transfer enum to the model enum; unlike the
            // picture type further down, no reverse map is declared.
            CreateMap<DataTransferObjects.Enumerations.AssetHealthStatus, DataModels.Enums.AssetHealthStatus>();
            // ConvertUsing hands the whole conversion to the given converter, so member-name
            // matching and ForMember rules play no part for this pair, and this one converter
            // instance is reused for every conversion.
            CreateMap<DataTransferObjects.Asset.AssetSensorResponseDTO, DataModels.Responses.AssetSensorResponse>()
                .ConvertUsing(new AssetSensorResponseConverter());
            CreateMap<DataTransferObjects.Asset.AssetExtendedResponseDTO, DataModels.Responses.AssetExtendedResponse>()
                .ConvertUsing(new AssetExtendedResponseConverter());
            // Model-to-model map by member names, so a sensor response fills the same-named
            // members of an extended response and leaves the others untouched.
            CreateMap<DataModels.Responses.AssetSensorResponse, DataModels.Responses.AssetExtendedResponse>();
            CreateMap<DataTransferObjects.Asset.AssetResponseDTO, DataModels.Responses.AssetResponse>()
                .ConvertUsing(new AssetResponseConverter());
            CreateMap<DataTransferObjects.Asset.AssetWithHealthResponseDTO, DataModels.Responses.AssetWithHealthResponse>()
                .ConvertUsing(new AssetWithHealthResponseConverter());
            CreateMap<DataTransferObjects.Measurement.MeasurementUnitGroupDTO, DataModels.Responses.MeasurementUnitGroup>();
            CreateMap<DataTransferObjects.Asset.AssetPropertyValueResponseDTO, DataModels.Responses.AssetPropertyResponse>();
            CreateMap<DataTransferObjects.Asset.AssetSimpleResponseDTO, DataModels.Responses.AssetRegistered>();

            // From here the maps run the other way, model to transfer object, producing the DTO
            // form of outgoing requests by matching member names.
            CreateMap<DataModels.Requests.AssetPropertyValueRequest, DataTransferObjects.Asset.AssetPropertyValueRequestDTO>();
            CreateMap<DataModels.Requests.AddAssetRequest, DataTransferObjects.Asset.AssetAddRequestDTO>();
            CreateMap<DataModels.Requests.DeleteAssetRequest, DataTransferObjects.Asset.AssetDeleteRequestDTO>();
            CreateMap<DataModels.Requests.EditAssetRequest, DataTransferObjects.Asset.AssetEditRequestDTO>();

            #endregion Asset

            #region AssetPicture

            CreateMap<DataTransferObjects.Asset.AssetPictureResponseDTO, DataModels.Responses.AssetPictureResponse>();
            CreateMap<DataTransferObjects.Asset.AssetPicturePathResponseDTO, DataModels.Responses.AssetPicturePath>();

            CreateMap<DataTransferObjects.Enumerations.PictureSize, DataModels.Enums.PictureSize>();
            CreateMap<DataModels.Requests.AssetPictureRequest, DataTransferObjects.Asset.AssetPictureRequestDTO>();
            // ReverseMap also registers transfer enum to model enum, so picture types convert in
            // both directions, while the other enum maps here go one way.
            CreateMap<AssetPictureType, DataTransferObjects.Enumerations.AssetPictureType>().ReverseMap();

            #endregion AssetPicture

            #region AssetMeasurement
            CreateMap<DataTransferObjects.Asset.AssetMeasurementResponseDTO, DataModels.Responses.AssetMeasurementResponse>();
            CreateMap<DataTransferObjects.Measurement.HealthStatusDTO, DataModels.Responses.HealthStatus>();
            #endregion AssetMeasurement

            #region Sensor
            CreateMap<DataTransferObjects.Asset.SensorDetailsResponseDTO, DataModels.Responses.SensorDetailsResponse>();
            // The response DTO reaches the request model through a converter, while the request
            // DTO on the next line reaches the same SensorFeatureValueRequest type by member
            // names, so both forms end up as one model.
            CreateMap<DataTransferObjects.Sensor.SensorFeatureValueResponseDTO, DataModels.Requests.SensorFeatureValueRequest>()
               .ConvertUsing(new SensorFeatureValueResponseConverter());
            CreateMap<DataTransferObjects.Sensor.SensorFeatureValueRequestDTO, DataModels.Requests.SensorFeatureValueRequest>();
            CreateMap<DataTransferObjects.Sensor.SensorPropertyValueResponseDTO, DataModels.Responses.SensorPropertyValueResponse>();
            CreateMap<DataTransferObjects.Sensor.SensorActiveSubscriptionResponseDTO, DataModels.Responses.SensorSubscriptionDetailsResponse>();
            CreateMap<DataTransferObjects.SensorType.ConfigurationProfileDTO, DataModels.Responses.ConfigurationProfile>();
            
            #endregion
            #region FirmwareUpdate

            CreateMap<DataTransferObjects.Asset.FirmwareUpdateResponseDTO, DataModels.Responses.FirmwareUpdateResponse>();
            #endregion

            #region Firmware

            CreateMap<DataTransferObjects.Firmware.FirmwarePropertyValueResponseDTO, DataModels.Responses.FirmwarePropertyResponse>();
            #endregion

            #region FirmwarePropertyType
            CreateMap<DataTransferObjects.Enumerations.FirmwarePropertyType, DataModels.Enums.FirmwarePropertyType>();           
            #endregion
           
            #region SensorHardwareRevision
            CreateMap<DataTransferObjects.Sensor.HardwareRevisionResponseDTO, DataModels.Responses.HardwareRevisionResponse>();
            #endregion

            #region ConditionIndex 
            CreateMap<DataTransferObjects.ConditionIndex.ConditionIndexDTO, DataModels.Responses.ConditionIndex>();
            CreateMap<DataTransferObjects.ConditionIndex.ConditionIndexStatusDTO, DataModels.Responses.ConditionIndexStatusResponse>();
            CreateMap<DataTransferObjects.Enumerations.ConditionIndexStatus, ConditionIndexStatus>();
            #endregion
            
            #region Power Saving Configuration
            // The power-saving feature model is built by its converter, not by name matching.
            CreateMap<DataTransferObjects.Sensor.Feature.PowerSavingConfiguration.PowerSavingConfigurationModel, DataModels.SensorFeatureModels.PowerSavingConfig>()
                .ConvertUsing(new PowerSavingConfigurationConverter());
            #endregion

            #region Ble Connection Improve Model
            // The source is a dictionary from field enum to integer, which has no members to match
            // by name, so the converter alone decides how its entries fill the model.
            CreateMap<Dictionary<DataTransferObjects.Enumerations.BLEConnectionImproveFields, int>, DataModels.SensorFeatureModels.BleConnectionImproveModel>()
                .ConvertUsing(new BleConnectionImproveModelConverter());
            #endregion

            #region RSSI value
            CreateMap<DataTransferObjects.Sensor.Feature.RSSIValue.SensorRSSIValueModel, DataModels.SensorFeatureModels.RSSIValueFeatureModel>();
            #endregion
            #region RawDataCollectionParameters
            // The two raw data collection models each get their own name-matched map.
            CreateMap<DataTransferObjects.Sensor.Feature.RawDataCollectionParameters.RawDataCollectionParameterModel, DataModels.SensorFeatureModels.RawDataCollectionRequestsModel>();
            CreateMap<DataTransferObjects.Sensor.Feature.RawDataCollectionParameters.RawDataParameterModel, DataModels.SensorFeatureModels.RawDataCollectionParametersModel>();
            #endregion
            // Both this map and the next start from AssetExtendedResponse, so one loaded asset can
            // be turned into either an add request or an edit request by its converter.
            CreateMap<DataModels.Responses.AssetExtendedResponse, DataModels.Requests.AddAssetRequest>()
                .ConvertUsing(new AddAssetRequestConverter());

            CreateMap<DataModels.Responses.AssetExtendedResponse, DataModels.Requests.EditAssetRequest>()
                .ConvertUsing(new EditAssetRequestConverter());
            // More outgoing request maps, model to transfer object, by member names.
            CreateMap<DataModels.Requests.AssetTransferToGroupRequest, DataTransferObjects.Asset.AssetToGroupRequestDTO>();
            CreateMap<DataModels.Requests.AssetLabelAddRequest, DataTransferObjects.Asset.AssetLabelAddRequestDTO>();
            CreateMap<DataModels.Requests.SensorReplaceRequest, DataTransferObjects.Sensor.SensorReplaceRequestDTO>();
            // More incoming response maps, transfer object to model, by member names.
            CreateMap<DataTransferObjects.Asset.AssetLabelResponseDTO, DataModels.Responses.AssetLabelResponse>();
            CreateMap<DataTransferObjects.KeyValueResponseDTO, DataModels.Responses.KeyValueResponse>();
            CreateMap<DataTransferObjects.Asset.SparePartItemDTO, DataModels.Responses.SparePartResponse>();
            CreateMap<DataTransferObjects.Asset.BearingDataResponseDTO, DataModels.Responses.BearingDataResponse>();
            
            // Self-map for copying one AssetExtendedResponse onto another: the ignored members
            // (image sources, communication and measurement status, sensor range, pass key, plant
            // id) are never written, so mapping into an existing instance keeps that instance's
            // values for them, and a new instance leaves them at their defaults.
            CreateMap<AssetExtendedResponse, AssetExtendedResponse>()
                .ForMember(p => p.AssetImageSource, p => p.Ignore())
                .ForMember(p => p.NameplateImageSource, p => p.Ignore())
                .ForMember(p => p.IsCommunicating, p => p.Ignore())
                .ForMember(p => p.MeasurementStatus, p => p.Ignore())
                .ForMember(p => p.SensorRange, p => p.Ignore())
                .ForMember(p => p.AuthenticationPassKey, p => p.Ignore())
                .ForMember(p => p.PlantUniqueID, p => p.Ignore());

            CreateMap<DataModels.Requests.EditAssetRequest, DataModels.Responses.AssetExtendedResponse>()
                .ConvertUsing(new EditAssetRequestConverter());

        }
    }
}
