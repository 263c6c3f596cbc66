/*
 * Workflow kinds serialized by name, listed alphabetically with implicit values from AddAsset 0 to
 * UpdateSensorTag 14; adding one in its alphabetical place renumbers every member after it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WorkflowType
    {
        AddAsset,
        AddUnmonitoredAsset,
        BatchMeasurementProcessing,
        BatchMeasurementProcessingForML,
        DeleteAsset,
        EditAsset,
        LoadMeasurements,
        LoadMeasurementsAsync,
        ReplaceSensor,
        StatisticsUpdate,
        TransferAssetToGroup,
        UpdateActivationCode,
        UpdateAsset,
        UpdateMonitoredAsset,
        UpdateSensorTag
    }
}
