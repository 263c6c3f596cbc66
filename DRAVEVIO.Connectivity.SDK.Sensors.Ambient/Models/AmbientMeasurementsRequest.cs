namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models
{
    /// <summary>
    /// Input model for ambient sensor's measurements.
    /// </summary>
    public class AmbientMeasurementsRequest
    {
        /// <summary>
        /// The request has no fields, so reading measurements takes no input values.
        /// </summary>
        public AmbientMeasurementsRequest()
        {
        }
    }
}
