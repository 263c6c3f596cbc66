/*
 * Exposes firmware service calls as IApiCall objects and maps their DTO results into the app's
 * response models. Each static method hands CreateApiCall an async delegate that calls the
 * IFirmwareApi service through Api and converts the result with Map. The request and mapping
 * therefore run only when that delegate is invoked. FirmwareApiProfile holds the AutoMapper maps
 * these conversions use, and ProvideMapProfile hands it to the base class.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.SensorType;
using ConfigurationProfileDTO = DRAVEVIO.DataTransferObjects.SensorType.ConfigurationProfileDTO;
using SensorType = DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorType;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class FirmwareApi : BaseApi<IFirmwareApi>
    {
        public static IApiCall<List<FirmwareDetailsResponse>> GetAllFirmwareDetails()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetAllFirmwareDetailsAsync();
                return Map<List<FirmwareDetailsResponse>>(responseDto);
            });
        }

        public static IApiCall<FirmwareDetailsResponse> GetFirmwareDetail(int firmwareID)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetFirmwareDetailAsync(firmwareID);
                return Map<FirmwareDetailsResponse>(responseDto);
            });
        }

        public static IApiCall<List<FirmwareResponse>> GetFirmwareList(SensorType sensorType)
        {
            return CreateApiCall(async () =>
            {
                // The enum is sent as its underlying integer value, so the service receives the
                // number behind the SensorType member rather than its name.
                var responseDto = await Api.GetFirmwareListAsync((int)sensorType);
                return Map<List<FirmwareResponse>>(responseDto);
            });
        }

        public static IApiCall<FirmwareFileResponse> GetFirmwareFile(int firmwareId)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetFirmwareFileAsync(firmwareId);
                var response = Map<FirmwareFileResponse>(responseDto);
                // FirmwareId is set from the argument after mapping, so the returned file carries
                // the id that was requested whatever the mapped DTO held.
                response.FirmwareId = firmwareId;
                return response;
            });
        }

        protected override Profile ProvideMapProfile()
        {
            return new FirmwareApiProfile();
        }
    }

    internal class FirmwareApiProfile : Profile
    {
        public FirmwareApiProfile()
        {
            CreateMap<FirmwareDetailsResponseDTO,FirmwareDetailsResponse>();
            // Two DTO shapes map onto the same FirmwareDetailsResponse, so either service result
            // can be turned into one model type.
            CreateMap<FirmwareDetailsExtendedResponseDTO,FirmwareDetailsResponse>();
            CreateMap<FirmwareMeasurementTypeResponseDTO,FirmwareMeasurementTypeResponse>();

            CreateMap<MeasurementUnitGroupDTO, MeasurementUnitGroup>();
            CreateMap<FirmwareSensorFeatureResponseDTO, FirmwareSensorFeatureResponse>();
            CreateMap<FirmwarePropertyValueResponseDTO, FirmwarePropertyResponse>();

            CreateMap<ConfigurationProfileDTO, ConfigurationProfile>();
            CreateMap<FirmwareResponseDTO, FirmwareResponse>();

            // ConvertUsing replaces member mapping with a plain cast of sensorTypeID. C# does not
            // check the cast, so an id with no matching SensorType member still yields that
            // numeric enum value instead of failing.
            CreateMap<SensorTypeDTO, SensorType>().ConvertUsing(p => (SensorType) p.sensorTypeID);

            // Mapping of enumerator
            CreateMap<DRAVEVIO.DataTransferObjects.Enumerations.FirmwareState, DRAVEVIO.SmartSensor.Common.DataModels.Enums.FirmwareState>();

            CreateMap<FirmwareFileResponseDTO, FirmwareFileResponse>();
        }
    }
}
