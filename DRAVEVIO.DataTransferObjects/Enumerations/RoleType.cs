/*
 * Role kinds serialized by name: Undefined 0, AssetRole 1, UserRole 2.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RoleType
    {
        Undefined,
        AssetRole,
        UserRole
    }
}
