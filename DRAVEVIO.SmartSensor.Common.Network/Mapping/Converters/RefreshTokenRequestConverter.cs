/*
 * Builds an OAuth2 login request DTO for a token refresh by copying the device UID, refresh token
 * and client ID from the model. It fixes grant_type to refresh_token and leaves other DTO fields
 * at their defaults.
 */
using AutoMapper;
using Request = DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DtoUser = DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class RefreshTokenRequestConverter : ITypeConverter<Request.RefreshTokenRequest, DtoUser.OAuth2LoginRequestDTO>
    {
        public DtoUser.OAuth2LoginRequestDTO Convert(Request.RefreshTokenRequest source, DtoUser.OAuth2LoginRequestDTO destination, ResolutionContext context)
        {
            return new DtoUser.OAuth2LoginRequestDTO
            {
                device_uid = source.DeviceUid,
                refresh_token = source.RefreshToken,
                grant_type = GrantType.refresh_token,
                client_id = source.ClientId
            };
        }
    }
}
