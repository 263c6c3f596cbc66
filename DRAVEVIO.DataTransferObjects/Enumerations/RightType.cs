using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid user group member roles.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RightType
    {
        /// <summary>
        /// Default - Undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// The asset full control
        /// </summary>
        AssetFullControl,

        /// <summary>
        /// The user group full control
        /// </summary>
        UserGroupFullControl,

        /// <summary>
        /// The user group view
        /// </summary>
        UserGroupView
    }
}
