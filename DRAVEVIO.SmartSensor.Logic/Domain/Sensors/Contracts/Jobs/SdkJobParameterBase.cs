/*
 * Holds settings shared by the job parameters: sensor identity, through either an asset or bare
 * sensor information, plus three flags that default to true.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public class SdkJobParameterBase
    {
        public AssetExtendedResponse Asset { get; set; }

        public ISensorInformation WithoutAsset { get; set; }

        /// <summary>
        /// Prefers Asset when it is set and falls back to WithoutAsset; it is null when both are
        /// null.
        /// </summary>
        public ISensorInformation SensorInfo => Asset ?? WithoutAsset;

        /// <summary>
        /// ChangeAssetType's parameter hides this with a constant true.
        /// </summary>
        public bool AutoConnectionClose { get; set; } = true;

        public bool ShowPopups { get; set; } = true;

        public bool DispatchStatusEvents { get; set; } = true;
    }
}
