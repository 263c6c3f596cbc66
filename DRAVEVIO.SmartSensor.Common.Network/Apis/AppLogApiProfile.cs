using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Maps app log requests and file contents to their DTOs by matching member names.
    /// </summary>
    internal class AppLogApiProfile : Profile
    {
        public AppLogApiProfile()
        {
            CreateMap<AppLogRequest, AppLogRequestDTO>();
            CreateMap<AppLogFileContent, AppLogFileContentDTO>();
        }
    }
}
