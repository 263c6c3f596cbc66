using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Provides mapping configuration between smart sensor common model and network DTO model
    /// </summary>
    /// <seealso cref="AutoMapper.Profile" />
    internal class SensorTypeApiProfile : Profile
    {
        public SensorTypeApiProfile()
        {
            // SensorTypeResponse is built here from SensorTypeResponseDTO. SensorApiProfile builds
            // it from SensorTypeDTO instead.
            CreateMap<SensorTypeResponseDTO, SensorTypeResponse>();
            CreateMap<SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();
            // Asset type configuration profiles become the same ConfigurationProfile model that
            // SensorApiProfile produces.
            CreateMap<AssetTypeConfigurationProfileDTO, ConfigurationProfile>();
        }
    }
}
