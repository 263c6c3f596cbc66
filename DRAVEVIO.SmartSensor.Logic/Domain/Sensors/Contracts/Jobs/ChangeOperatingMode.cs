/*
 * Declares the job contract for switching a sensor's operating mode. The parameter names the
 * target mode, and the callback gets status text while running, then a success flag and message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ChangeOperatingMode
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase
        {
            public OperatingMode OperatingMode { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
