using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The enumeration of different filters which will be used to apply on a deployment.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FirmwareDeploymentFilterType
    {
        /// <summary>
        /// The hardware revision
        /// </summary>
        HardwareRevision = 1,

        /// <summary>
        /// The organization
        /// </summary>
        Organization = 2,

        /// <summary>
        /// The asset properties
        /// </summary>
        AssetProperty = 3,

        /// <summary>
        /// The start serial number
        /// </summary>
        StartSerialNumber = 4,

        /// <summary>
        /// The end serial number
        /// </summary>
        EndSerialNumber = 5
    }
}
