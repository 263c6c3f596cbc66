/*
 * Converts an OAuth2 login DTO into LoginResponse as an AutoMapper type converter. Token fields
 * are copied, and the expiration is derived from the timestamp. When a claims dictionary is
 * present, each profile and organization property is read from it by ClaimType through two generic
 * helpers that convert the stored object to the requested type.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.User;
using DtoGrantType = DRAVEVIO.DataTransferObjects.Enumerations.GrantType;
using ClaimType = DRAVEVIO.DataTransferObjects.Enumerations.ClaimType;
using DtoUserRegistrationType = DRAVEVIO.DataTransferObjects.Enumerations.UserRegistrationType;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class LoginResponseConverter : ITypeConverter<OAuth2LoginResponseDTO, LoginResponse>
    {
        public LoginResponse Convert(OAuth2LoginResponseDTO source, LoginResponse destination, ResolutionContext context)
        {
            // Expiration is timestamp plus expires_in seconds, e.g. 10:00:00 with 3600 gives
            // 11:00:00; with no timestamp, the current UTC time at conversion is the base.
            var response = new LoginResponse
            {
                Timestamp = source.timestamp,
                AuthToken = source.access_token,
                RefreshToken = source.refresh_token,
                Scope = source.scope,
                Expiration = (source.timestamp ?? DateTime.UtcNow).AddSeconds(source.expires_in),
            };

            // Both helpers call TryGetValue on user_claims without a null check, so this guard is
            // needed; without claims every claim-derived property keeps its default.
            if (source.user_claims != null)
            {
                response.OrganizationID = GetClaimValue<int?>(source, ClaimType.OrganizationID);
                response.IsPrivateOrganization = GetClaimValue<bool>(source, ClaimType.IsPrivateOrganization);
                response.IsTrustedOrganization = GetClaimValue<bool>(source, ClaimType.IsTrustedOrganization);
                response.OrganizationName = GetClaimValue<string>(source, ClaimType.OrganizationName);
                response.IsOrganizationAdmin = GetClaimValue<bool>(source, ClaimType.IsOrganizationAdmin);
                response.IsSuperAdmin = GetClaimValue<bool>(source, ClaimType.IsSuperAdmin);
                response.FirstName = GetClaimValue<string>(source, ClaimType.FirstName);
                response.LastName = GetClaimValue<string>(source, ClaimType.LastName);
                response.UserName = GetClaimValue<string>(source, ClaimType.UserName);
                response.GisNumber = GetClaimValue<string>(source, ClaimType.GISNumber);
                response.IsManagedUserRequestAllowed = GetClaimValue<bool>(source, ClaimType.IsManagedUserRequestAllowed);
                // The claim is read as the DTO enum and then mapped by the context's mapper to the
                // model enum; a missing or undefined claim passes the DTO default on to the
                // mapper.
                response.UserRegistrationType = context.Mapper.Map<UserRegistrationType>(GetClaimEnumValue<DtoUserRegistrationType>(source, ClaimType.UserRegistrationType));
                response.UserId = GetClaimValue<int?>(source, ClaimType.UserID);
            }

            return response;
        }

        /// <summary>
        /// A missing claim yields default(T): null for string or int?, false for bool.
        /// Convert.ChangeType cannot target Nullable&lt;T&gt;, so for int? it converts to int
        /// first, e.g. "42" becomes 42; values that cannot be converted throw.
        /// </summary>
        private static T GetClaimValue<T>(OAuth2LoginResponseDTO response, ClaimType claimType)
        {
            response.user_claims.TryGetValue(claimType, out object claim);

            var t = Nullable.GetUnderlyingType(typeof(T));
            if (t != null)
            {
                return claim != null ? (T)System.Convert.ChangeType(claim, t) : default(T);
            }

            return claim != null ? (T)System.Convert.ChangeType(claim, typeof(T)) : default(T);
        }

        /// <summary>
        /// Missing claims, and values Enum.IsDefined rejects, give default(T); otherwise the
        /// claim's string form is parsed, which handles a member name or a number of the enum's
        /// underlying type.
        /// </summary>
        private static T GetClaimEnumValue<T>(OAuth2LoginResponseDTO response, ClaimType claimType)
            where T : struct
        {
            response.user_claims.TryGetValue(claimType, out object claim);

            if (claim == null)
            {
                return default(T);
            }

            return !Enum.IsDefined(typeof(T), claim) ? default(T) : (T)Enum.Parse(typeof(T), claim.ToString());
        }
        
    }
}
