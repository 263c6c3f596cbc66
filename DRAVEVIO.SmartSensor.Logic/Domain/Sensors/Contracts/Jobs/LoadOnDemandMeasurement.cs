/*
 * Declares the on-demand measurement job contract: no extra parameters, status text during the
 * run, and an end call that returns measurement data.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class LoadOnDemandMeasurement
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase
        { }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Argument order differs from sibling contracts: the result comes before the message
            /// here.
            /// </summary>
            void OnJobEnd(bool isSuccessful, Result result, string message);

            void OnStatusChanged(string status);
        }
    }
}
