/*
 * Picture kinds serialized by name: Undefined 0, AssetImage 1, NameplateImage 2 and Attachment 3.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AssetPictureType
    {
        Undefined,
        AssetImage,
        NameplateImage,
        Attachment
    }
}
