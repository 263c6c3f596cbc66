/*
 * Deletion reasons serialized by name and numbered 1 to 5; three Description texts contain a {0}
 * composite-format placeholder to fill in, while SensorChange and Other have none and stay
 * unchanged when formatted.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeletetionReason
    {
        [Description("Defect of the {0}")]
        BrokenAsset = 1,
        [Description("{0} maintenance replacement")]
        Maintenance = 2,
        [Description("Defect of the sensor")]
        SensorChange = 3,
        [Description("Other reason")]
        Other = 4,
        [Description("{0} upgrade")]
        AssetUpgrade = 5
    }
}
