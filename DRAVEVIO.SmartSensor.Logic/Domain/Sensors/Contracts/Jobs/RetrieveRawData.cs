/*
 * Declares the raw-data retrieval job contract. The parameter carries the collection request, and
 * the callback gets status text and percentage progress. The end call returns the raw values and a
 * status feature.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class RetrieveRawData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase
        {
            public RawDataCollectionRequestsModel RequestParameters { get; set; }
        }

        public class Result
        {
            public TimeBasedKPIRequest RawDataValue { get; set; }

            public SensorFeatureRequest RawDataStatus { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnReadRawDataProgress(int percentage);

            void OnJobEnd(bool isSuccessful, string message, Result result);
        }
    }
}
