/*
 * Mobile operating systems serialized by name: Android 1 and IOS 2.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OSType
    {
        Android = 1,
        IOS = 2
    }
}
