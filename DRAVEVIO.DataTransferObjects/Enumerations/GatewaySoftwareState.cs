/*
 * Gateway software states serialized by name, numbered from Undefined 0 through DeployedWave1 2 to
 * PhasedOut 5.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GatewaySoftwareState
    {
        Undefined,
        Provisioned,
        DeployedWave1,
        DeployedWave2,
        Deployed,
        PhasedOut
    }
}
