/*
 * Declares the job contract for reading calibrated data. The callback gets status text while
 * running, then OnEnd (not OnJobEnd) with the calibrated data in the result.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ReadCalibratedData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase
        {
        }

        public class Result
        {
            public SensorCalibratedData CalibratedData { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnEnd(bool isSuccessful, string message, Result result);
        }
    }
}
