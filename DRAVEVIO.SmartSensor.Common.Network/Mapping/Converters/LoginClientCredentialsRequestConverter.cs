/*
 * Builds an OAuth2 login DTO for the client_credentials grant. The device UID, scope, client ID
 * and client secret are copied from the request, and the grant type is fixed; other DTO fields
 * keep their defaults.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class LoginClientCredentialsRequestConverter :
        ITypeConverter<LoginClientCredentialsRequest, OAuth2LoginRequestDTO>
    {
        public OAuth2LoginRequestDTO Convert(LoginClientCredentialsRequest source, OAuth2LoginRequestDTO destination, ResolutionContext context)
        {
            return new OAuth2LoginRequestDTO
            {
                device_uid = source.DeviceUid,
                scope = source.Scope,
                client_id = source.ClientId,
                client_secret = source.ClientSecret,
                grant_type = DRAVEVIO.DataTransferObjects.Enumerations.GrantType.client_credentials
            };
        }
    }
}
