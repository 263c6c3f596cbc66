/*
 * Pairs a time-based KPI request with a sensor feature request and has no behavior.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class RawDataResult
    {
        public TimeBasedKPIRequest RawDataValue { get; set; }
        public SensorFeatureRequest RawDataStatus { get; set; }
    }
}
