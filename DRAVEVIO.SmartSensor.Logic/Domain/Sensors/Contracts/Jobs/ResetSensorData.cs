/*
 * Declares the reset job contract: the parameter selects a ResetType, and the callback reports
 * only success and a message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ResetSensorData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Support depends on sensor type, reset type and, optionally, firmware version.
            /// Callers can omit the version, which then defaults to null.
            /// </summary>
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion = null);
        }

        public enum ResetType
        {
            FactoryReset,
            TrendReset,
            /// <summary>
            /// Marked obsolete without the error flag, so code that uses it still compiles, with a
            /// warning.
            /// </summary>
            [Obsolete("Not needed for fw 5.2.4 and later")]
            ConfigureTrendResetForDfu
        }

        public class Parameter : SdkJobParameterBase
        {
            public ResetType ResetType { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
