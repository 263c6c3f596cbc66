/*
 * Report kinds serialized by name; ExpertReport is 1, and the explicit values 3, 4 and 7 leave 2,
 * 5 and 6 unused.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportType
    {
        Undefined,
        ExpertReport,
        MotorFleetReport = 3,
        BearingFleetReport = 4,
        InstantReportNew = 7
    }
}
