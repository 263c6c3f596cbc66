/*
 * Registers the AutoMapper rules that translate between the app's sensor models and the network
 * DTOs, in both directions. Outgoing requests and feature values map from app models to DTO types.
 * These cover self-tests for several sensor families, shock detection, battery matrices, RSSI,
 * power saving and BLE connection settings. Incoming DTO responses for sensors, assets, sensor
 * types, subscriptions, maintenance and feature values map back to response models. Most maps rely
 * on AutoMapper's name-based member matching, while a few hand over to custom converters or inline
 * lambdas. The profile keeps no state and takes effect once a mapper configuration is built from
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.Sensor.Feature;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.BatteryMatrixConfiguration;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.RSSIValue;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.ShockDetection;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.PowerSavingConfiguration;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SALT;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.Subscription;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using AutoMapper;
using FeatureModels = DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using SmartSensorSelfTest = DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor;
using EdwinSelfTest = DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.Edwin;
using CoMoSelfTest = DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo;
using SaltSelfTest = DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SALT;
using ShockDetectionDto = DRAVEVIO.DataTransferObjects.Sensor.Feature.ShockDetection;
using BatteryMatrixDto = DRAVEVIO.DataTransferObjects.Sensor.Feature.BatteryMatrixConfiguration;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Provides mapping configuration between smart sensor common model and network DTO model
    /// </summary>
    /// <seealso cref="AutoMapper.Profile" />
    internal class SensorApiProfile : Profile
    {
        public SensorApiProfile()
        {
            // Request maps with no member setup copy each destination property from the source
            // property AutoMapper matches to it by name.
            CreateMap<SensorFeatureRequest, SensorFeatureRequestDTO>();
            // FeatureValue is not copied as is. It goes through DtoMapper.Map, and the DTO's
            // featureValue receives whatever that helper returns for it.
            CreateMap<SensorFeatureValueRequest, SensorFeatureValueRequestDTO>()
                .ForMember(m => m.featureValue, c => c.MapFrom(p => DtoMapper.Map(p.FeatureValue)));

            // The same type names exist in the app and DTO namespaces, so the aliases pick source
            // and destination. Each nested type pair needs its own map, because AutoMapper raises
            // a missing type map error when it meets a nested pair with no map.
            CreateMap<FeatureModels.AccelerometerDeflectionModel, SmartSensorSelfTest.AccelerometerDeflectionModel>();
            CreateMap<FeatureModels.AccelerometerResultModel, SmartSensorSelfTest.AccelerometerResultModel>();
            CreateMap<FeatureModels.InterfaceErrorModel, SmartSensorSelfTest.InterfaceErrorModel>();
            CreateMap<FeatureModels.MagnetometerResultModel, SmartSensorSelfTest.MagnetometerResultModel>();
            CreateMap<FeatureModels.MicrophoneResultModel, SmartSensorSelfTest.MicrophoneResultModel>();
            // The converter builds the whole PowerSavingConfigurationModel, so no name-based
            // member matching happens for this pair.
            CreateMap<PowerSavingConfig, PowerSavingConfigurationModel>().ConvertUsing(new PowerSavingConfigurationConverter());
            CreateMap<FeatureModels.SensorSelfTestValueModel, SmartSensorSelfTest.SensorSelfTestValueModel>();
            CreateMap<FeatureModels.ShockDetectionValueModel, ShockDetectionDto.ShockDetectionValueModel>();
            CreateMap<FeatureModels.FirmwareUpdateModel, EdwinSelfTest.FirmwareUpdateModel>();
            CreateMap<FeatureModels.TemperatureReadingModel, EdwinSelfTest.TemperatureReadingModel>();
            // This pair has no alias because the type names differ. It is still required so that
            // nested temperature status members can be mapped.
            CreateMap<TemperatureStatus, TemperatureStatusModel>();
            CreateMap<FeatureModels.VibrationReadingModel, EdwinSelfTest.VibrationReadingModel>();
            CreateMap<FeatureModels.SensorEdwinSelfTestValueModel, EdwinSelfTest.SensorEdwinSelfTestValueModel>();
            CreateMap<ValueRequest, ValueRequestDTO>();

            // Matrix, configuration and entry maps are declared together because the matrix value
            // nests the other two types.
            CreateMap<FeatureModels.CoMoBatteryMonitoringMatrixValueModel, BatteryMatrixDto.CoMoBatteryMonitoringMatrixValueModel>();
            CreateMap<CoMoBatteryMatrixConfigValueModel, CoMoBatteryMatrixConfigurationValueModel>();
            CreateMap<FeatureModels.CoMoBatteryMatrixEntryValueModel, BatteryMatrixDto.CoMoBatteryMatrixEntryValueModel>();
            CreateMap<RSSIValueFeatureModel, SensorRSSIValueModel>();
            // The target is a dictionary keyed by BLEConnectionImproveFields with int values.
            // Member matching cannot fill a dictionary, so the converter produces it.
            CreateMap<BleConnectionImproveModel, Dictionary<BLEConnectionImproveFields, int>>().ConvertUsing(new BleConnectionImproveModelConverter());

            // From here on the maps run the other way, turning server DTOs into the app's response
            // models.
            CreateMap<FirmwareUpdateResponseDTO, FirmwareUpdateResponse>();
			CreateMap<SensorDetailResponseDTO, SensorResponse>();
            CreateMap<AssetPropertyValueResponseDTO, AssetPropertyResponse>();
            CreateMap<SensorTypeDTO, SensorTypeResponse>();
            CreateMap<SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();
            CreateMap<ConfigurationProfileDTO, ConfigurationProfile>();
            CreateMap<SensorActiveSubscriptionResponseDTO, SensorSubscriptionDetailsResponse>();
            CreateMap<SubscriptionLevelDTO, SubscriptionLevel>();
            CreateMap<SensorListRequest, SensorListRequestDTO>();

            // Flattens one DTO into a list with one response per schedule entry. The DTO's single
            // maintenanceType is cast to MaintenanceActivityType and stamped on every entry. For
            // example, a DTO with three schedule entries yields three responses that all carry
            // that same type. Both sensorsMaintenanceSchedule and each sensorIdentifiers must be
            // non-null, or Select and ToList throw.
            CreateMap<SensorsMaintenanceResponseDTO, IEnumerable<MaintenanceScheduleResponse>>()
                .ConvertUsing(source => source.sensorsMaintenanceSchedule.Select(p => new MaintenanceScheduleResponse
                {
                    UniqueId = (p.uniqueID),
                    EndDate = (p.endDate),
                    StartDate = (p.startDate),
                    SensorIdentifiers = (p.sensorIdentifiers.ToList()),
                    MaintenanceType = (MaintenanceActivityType)source.maintenanceType
                }).ToList());

            // This map covers one schedule DTO converted on its own, separately from the list
            // conversion above.
            CreateMap<SensorMaintenanceScheduleResponseDTO, MaintenanceScheduleResponse>();
            // This map shares its source type with the list map above. The requested destination
            // type decides which one runs, so this one yields a single response filled by name
            // matching.
            CreateMap<SensorsMaintenanceResponseDTO, MaintenanceScheduleResponse>();

            // The basic and extended feature value DTOs both end in SensorFeatureValueResponse.
            // Each map gets its own instance of the same converter class.
            CreateMap<SensorFeatureValueResponseDTO, SensorFeatureValueResponse>()
                .ConvertUsing(new SensorFeatureValueResponseConverter());

            CreateMap<SensorFeatureValueExtendedResponseDTO, SensorFeatureValueResponse>()
                .ConvertUsing(new SensorFeatureValueResponseConverter());

            // Each CoMo sub-test has a result model and a health model. Both maps are needed so
            // that the nested parts of the self-test value can be converted.
            CreateMap<FeatureModels.SensorCoMoSelfTestValueModel, CoMoSelfTest.SensorCoMoSelfTestValueModel>();
            CreateMap<FeatureModels.CoMoSensorSelfTestDataModel, CoMoSelfTest.CoMoSensorSelfTestDataModel>();
            CreateMap<FeatureModels.WhChipSelfTestModel, CoMoSelfTest.WhChipSelfTestModel>();
            CreateMap<FeatureModels.WhChipSelfTestHealthModel, CoMoSelfTest.WhChipSelfTestHealthModel>();
            CreateMap<FeatureModels.ExFlashSelfTestModel, CoMoSelfTest.ExFlashSelfTestModel>();
            CreateMap<FeatureModels.ExFlashSelfTestHealthModel, CoMoSelfTest.ExFlashSelfTestHealthModel>();
            CreateMap<FeatureModels.RtcSelfTestModel, CoMoSelfTest.RtcSelfTestModel>();
            CreateMap<FeatureModels.RtcSelfTestHealthModel, CoMoSelfTest.RtcSelfTestHealthModel>();
            CreateMap<FeatureModels.McuSelfTestModel, CoMoSelfTest.McuSelfTestModel>();
            CreateMap<FeatureModels.McuSelfTestHealthModel, CoMoSelfTest.McuSelfTestHealthModel>();
            CreateMap<FeatureModels.NarrowBandAccSelfTestModel, CoMoSelfTest.NarrowBandAccSelfTestModel>();
            CreateMap<FeatureModels.NarrowBandAccSelfTestHealthModel, CoMoSelfTest.NarrowBandAccSelfTestHealthModel>();
            CreateMap<FeatureModels.WideBandAccSelfTestModel, CoMoSelfTest.WideBandAccSelfTestModel>();
            CreateMap<FeatureModels.WideBandAccSelfTestHealthModel, CoMoSelfTest.WideBandAccSelfTestHealthModel>();
            CreateMap<FeatureModels.MagnetometerSelfTestModel, CoMoSelfTest.MagnetometerSelfTestModel>();
            CreateMap<FeatureModels.MagnetometerSelfTestHealthModel, CoMoSelfTest.MagnetometerSelfTestHealthModel>();
            CreateMap<FeatureModels.DigitalMicSelfTestModel, CoMoSelfTest.DigitalMicSelfTestModel>();
            CreateMap<FeatureModels.DigitalMicSelfTestHealthModel, CoMoSelfTest.DigitalMicSelfTestHealthModel>();
            CreateMap<FeatureModels.TemperatureSelfTestModel, CoMoSelfTest.TemperatureSelfTestModel>();
            CreateMap<FeatureModels.TemperatureSelfTestHealthModel, CoMoSelfTest.TemperatureSelfTestHealthModel>();
            CreateMap<FeatureModels.RssiSelfTestModel, CoMoSelfTest.RssiSelfTestModel>();
            CreateMap<FeatureModels.RssiSelfTestHealthModel, CoMoSelfTest.RssiSelfTestHealthModel>();

            // The SALT self-test value and its lubrication schedule are mapped as a pair, so the
            // schedule nested in the value can be converted.
            CreateMap<SensorSaltSelfTestValueModel, SensorSALTSelfTestValueModel>();
            CreateMap<FeatureModels.SALTLubricationScheduleValueModel, SaltSelfTest.SALTLubricationScheduleValueModel>();

        }
    }
}
