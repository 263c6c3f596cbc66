/*
 * Declares the AutoMapper maps that DeviceApi's Map calls use between device DTOs and the app's
 * request, response and enum models.
 */
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    internal class DeviceApiProfile : Profile
    {
        public DeviceApiProfile()
        {
            CreateMap<ApplicationUpdateResponseDTO, ApplicationUpdateResponse>();
            CreateMap<DeviceConfigurationResponseDTO, DeviceConfigurationResponse>();
            CreateMap<DevicePropertyDTO, DeviceConfigurationProperty>();
            // The model-to-DTO direction is what UploadDeviceConfigurationProperties uses when it
            // maps its whole property list.
            CreateMap<DeviceConfigurationProperty, DevicePropertyDTO>();
            CreateMap<LoggingConfigurationDTO, LoggingConfigurationResponse>();
            CreateMap<DeviceRegisterRequest, DeviceRegisterRequestDTO>();
            CreateMap<LogLevel, DataModels.Enums.LogLevelType>();
            // ReverseMap makes the device type map in both directions.
            CreateMap<DeviceType, DataModels.Enums.DeviceType>().ReverseMap();
        }
    }
}
