using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// The SDK job interface, its parameter and its callback are grouped here. The outcome is
    /// reported only through OnJobEnd, with no intermediate status.
    /// </summary>
    public static class ChangeAssetType
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Asset Type on which sensor has to change is configured in this parameter.
            /// </summary>
            public AssetTypeId AssetType { get; set; }

            /// <summary>
            /// Default value is true for AutoConnectionClose and is not configurable from the job
            /// as sensor has to restart after changing asset type
            /// </summary>
            [Obsolete("AutoConnectionClose must be true for ChangeAssetType since sensor reboots after changing asset type",true)]
            public new  bool AutoConnectionClose => true;
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
