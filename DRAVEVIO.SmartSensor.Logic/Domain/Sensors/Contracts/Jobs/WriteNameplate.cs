using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Write nameplate job.
    /// </summary>
    public static class WriteNameplate
    {
        /// <summary>
        /// Parameters related to the write  nameplate SDK job.
        /// </summary>
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Nameplate.
            /// </summary>
            public NameplateData Nameplate { get; set; }

            /// <summary>
            /// The add asset request, that should be done, in case if 70 error code were returned by the device.
            /// </summary>
            public AssetExtendedResponse AddAssetRequest { get; set; }
        }

        /// <summary>
        /// SDK jobcallback for write nameplate.
        /// </summary>
        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Indicates write job end.
            /// </summary>
            /// <param name="isSuccessful">Indicates whether the call was successful</param>
            /// <param name="message">Bluetooth response code message</param>
            void OnJobEnd(bool isSuccessful, string message);

            /// <summary>
            /// Indicates the add asset was successful created.
            /// </summary>
            /// <param name="asset">The response from add asset.</param>
            void OnAssetCreated(AssetExtendedResponse asset);
        }

        /// <summary>
        /// This is a default interface member, which needs C# 8 or later. An implementation that
        /// does not declare it, such as WriteNameplateCoMoOGJob, returns false when called through
        /// this interface. The add-asset path therefore stays off unless a job opts in.
        /// </summary>
        public interface ISdkJob : Contracts.Jobs.ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Determines that the device supports creation of the Add Asset request, in case the sensor does not have a commissioned asset.
            /// </summary>
            /// <returns>True if device supports the add asset request, otherwise should be false.</returns>
            bool IsAddAssetRequestSupported() => false;
        }
    }
}
