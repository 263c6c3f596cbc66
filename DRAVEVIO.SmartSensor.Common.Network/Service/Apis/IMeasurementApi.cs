using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Measurement;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Measurement APIs
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IMeasurementApi
    {
        /// <summary>
        /// Gets the user measurement units.
        /// </summary>
        [Get("/Measurement/Unit")]
        Task<List<MeasurementUnitGroupResponseDTO>> GetUserMeasurementUnitsAsync();

        /// <summary>
        /// Posts the measurement data.
        /// </summary>
        /// <param name="request">The request.</param>
        [Post("/Measurement")]
        Task PostMeasurementDataAsync([Body] MeasurementAddRequestDTO request);

        /// <summary>
        /// Gets the measurements.
        /// </summary>
        /// <param name="assetID">The asset identifier.</param>
        /// <param name="measurementTypes">The measurement types.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        [Get("/Measurement/Value")]
        [Headers("FeatureCode: APP_AssetTrendData")]
        Task<List<MeasurementsResponseDTO>> GetMeasurementsValueAsync(int assetID, string measurementTypes, string from, string to);

        /// <summary>
        /// Post measurement data (loads: DU for example) adding.
        /// </summary>
        /// <param name="request">The request.</param>
        [Post("/Measurement/Load")]
        Task PostMeasurementDataLoadAsync([Body] MeasurementAddRequestDTO request);

        /// <summary>
        /// Gets an averaged measuremtn value from a specific plant, organization and asset type
        /// </summary>
        /// <param name="assetID">The asset identifier.</param>
        /// <param name="measurementTypeCode">The measurement type code.</param>
        /// <param name="from">UTC timestamp interval start</param>
        /// <param name="to">UTC timestamp interval end</param>
        /// <returns>The average of the desired measurement</returns>
        [Get("/Measurement/Average")]
        Task<object> GetMeasurementAverageAsync(
            int assetID,
            int assetTypeID,
            string measurementTypeCode,
            string from,
            string to);
    }
}
