/*
 * Declares the job contract for reading WirelessHART settings; the end call passes the settings
 * object directly rather than wrapping it in a Result class.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ReadWirelessHartSettings
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, WirelessHartSensorFeatures whSensorFeatures);
        }
    }
}
