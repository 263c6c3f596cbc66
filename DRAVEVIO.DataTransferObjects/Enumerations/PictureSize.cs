using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid picture sizes.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PictureSize
    {
        /// <summary>
        /// The full size picture.
        /// </summary>
        FullSize = 1,

        /// <summary>
        /// The reduced size picture.
        /// </summary>
        ReducedSize = 2,

        /// <summary>
        /// The thumbnail picture.
        /// </summary>
        Thumbnail = 3
    }
}
