/*
 * Defines the AutoMapper maps that AuthApi's Map calls depend on: each of the four login request
 * models becomes the same OAuth2LoginRequestDTO, and the server DTOs come back as LoginResponse or
 * UTCTimeStampResponse.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    internal class AuthApiProfile : Profile
    {

        public AuthApiProfile()
        {
            CreateMap<OAuth2LoginResponseDTO, LoginResponse>().ConvertUsing<LoginResponseConverter>();
            // Each login request type has its own converter, so the shared LoginBearer path can
            // send any of them as one DTO.
            CreateMap<RefreshTokenRequest, OAuth2LoginRequestDTO>().ConvertUsing<RefreshTokenRequestConverter>();
            CreateMap<LoginClientCredentialsRequest, OAuth2LoginRequestDTO>().ConvertUsing<LoginClientCredentialsRequestConverter>();
            CreateMap<LoginApiKeyRequest, OAuth2LoginRequestDTO>().ConvertUsing<LoginApiKeyRequestConverter>();
            CreateMap<LoginIdTokenRequest, OAuth2LoginRequestDTO>().ConvertUsing<LoginIdTokenRequestConverter>();
            CreateMap<UTCTimeStampResponseDTO, UTCTimeStampResponse>();
            CreateMap<UserRegistrationType, DataModels.Enums.UserRegistrationType>();
        }
    }
}
