/*
 * Bundles an accelerometer raw-data request with a simultaneous multi-sensor request into one
 * raw-data request.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="RawDataRequest" />
    public class CoMoRawDataRequest
    {
        public CoMoRawDataAccRequest Accelerometer2Request { get; set; }
        public CoMoRawDataSimultaneousRequest SimultaneousRequest { get; set; }
    }
}
