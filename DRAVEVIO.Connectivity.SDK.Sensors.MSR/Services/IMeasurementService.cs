/*
 * Refit client that triggers a measurement and reads the measurement interval.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    using Models.Responses;
    using Refit;
    using System.Threading.Tasks;

    /// <summary>
    /// Puts an Authorization: Bearer header on both calls.
    /// </summary>
    [Headers("Authorization: Bearer")]
    internal interface IMeasurementService
    {
        [Get("/TriggerMeasurement")]
        Task TriggerMeasurementAsync();

        [Get("/Get_measurement_interval")]
        Task<MSRMeasurementIntervalResponse> GetMeasurementIntervalAsync();
    }
}
