/*
 * Chart groups serialized by name and numbered from 1, so the default value 0 names no group.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ChartGroup
    {
        Dashboard = 1,
        Statistics = 2,
        FAQ = 3,
    }
}
