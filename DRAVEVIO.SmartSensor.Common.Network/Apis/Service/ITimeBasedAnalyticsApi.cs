using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.TimeBasedAnalytics;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Service
{
    /// <summary>
    /// Time based KPI (raw data) APIs
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface ITimeBasedAnalyticsApi
    {
        /// <summary>
        /// kpiType fills the route segment, and all requests for that KPI type go in one body.
        /// </summary>
        [Post("/TimeBasedAnalytics/{kpiType}")]
        Task PostTimeBasedKPIAsync(TimeBasedKPIType kpiType, [Body] List<TimeBasedKPIRequestDTO> requests);
    }
}
