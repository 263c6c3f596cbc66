/*
 * Registration kinds serialized by name, with explicit values 0 to 4.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserRegistrationType
    {
        Undefined = 0,
        /// <summary>
        /// Values 1 and 2 carry ADFSClaimValue strings and values 3 and 4 carry OIDClaimValue
        /// strings; Undefined carries neither.
        /// </summary>
        [ADFSClaimValue("Self-registered Users")]
        SelfRegisteredUser = 1,
        [ADFSClaimValue("Managed External Users")]
        ManagedExternalUser = 2,
        [OIDClaimValue("internal")]
        Internal = 3,
        [OIDClaimValue("external")]
        External = 4
    }
}
