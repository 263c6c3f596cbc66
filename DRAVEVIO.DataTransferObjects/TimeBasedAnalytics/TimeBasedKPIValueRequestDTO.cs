/*
 * One KPI value to store, inheriting the required key, timestamp and untyped value, plus optional
 * raw data collection parameters.
 */
using DRAVEVIO.DataTransferObjects.Sensor.Feature.RawDataCollectionParameters;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    public class TimeBasedKPIValueRequestDTO : TimeBasedKPIValueBaseDTO
    {
        /// <summary>
        /// raw data collection parameters
        /// </summary>
        public RawDataCollectionParameterModel parameters { get; set; }
    }
}
