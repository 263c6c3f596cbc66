/*
 * Builds an OAuth2 login DTO for the api_key grant. Only the device UID and API key are copied,
 * and the grant type is fixed; the DTO's other fields keep their defaults.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class LoginApiKeyRequestConverter :
        ITypeConverter<LoginApiKeyRequest, OAuth2LoginRequestDTO>
    {
        public OAuth2LoginRequestDTO Convert(LoginApiKeyRequest source, OAuth2LoginRequestDTO destination, ResolutionContext context)
        {
            return new OAuth2LoginRequestDTO
            {
                device_uid = source.DeviceUid,
                api_key = source.ApiKey,
                grant_type = DRAVEVIO.DataTransferObjects.Enumerations.GrantType.api_key
            };
        }
    }
}
