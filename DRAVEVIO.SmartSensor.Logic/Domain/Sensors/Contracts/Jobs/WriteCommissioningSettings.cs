using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Contract for writing commissioning settings that are built from the sensor's properties and
    /// its mapped asset.
    /// </summary>
    public static class WriteCommissioningSettings
    {
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// IoTools settings data soruce.
            /// </summary>
            public DataSource SettingsDataSource { get; set; }

            /// <summary>
            /// Groups the inputs, so IsSupportedAsync can judge support from the same data the job
            /// works with.
            /// </summary>
            public class DataSource
            {
                /// <summary>
                /// Sensor properties/ capabilities.
                /// </summary>
                public IList<SensorPropertyValueResponse> SensorProperties { get; set; }

                /// <summary>
                /// Mapped asset for the sensor.
                /// </summary>
                public AssetExtendedResponse Asset { get; set; }
            }
        }
        public class Result
        {
            /// <summary>
            /// Commissioning settings feature values for this job.
            /// </summary>
            public SensorFeatureRequest SetCommissioningSettingsFeature { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Invoked when the job has ended.
            /// </summary>
            /// <param name="isSuccessful"><c>true</c> if the configuration was successfully written.</param>
            /// <param name="message">The localized string message.</param>
            void OnJobEnd(bool isSuccessful, string message);
        }

        public interface ISdkJob : Contracts.Jobs.ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Unlike the other contracts here, support is decided from the data source rather than
            /// from sensor type and firmware version.
            /// </summary>
            Task<bool> IsSupportedAsync(Parameter.DataSource dataSource);
        }
    }
}
