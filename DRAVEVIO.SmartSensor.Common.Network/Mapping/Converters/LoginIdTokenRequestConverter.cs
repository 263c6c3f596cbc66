/*
 * Builds an OAuth2 login DTO for the id_token grant. The device UID, ID token and client ID are
 * copied, and the grant type is fixed; other DTO fields keep their defaults.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class LoginIdTokenRequestConverter :
        ITypeConverter<LoginIdTokenRequest, OAuth2LoginRequestDTO>
    {
        public OAuth2LoginRequestDTO Convert(LoginIdTokenRequest source, OAuth2LoginRequestDTO destination, ResolutionContext context)
        {
            return new OAuth2LoginRequestDTO
            {
                device_uid = source.DeviceUid,
                id_token = source.IdToken,
                grant_type = DRAVEVIO.DataTransferObjects.Enumerations.GrantType.id_token,
                client_id = source.ClientId
            };
        }
    }
}
