/*
 * Sensor feature kinds serialized by name and implicitly numbered from Undefined 0, so
 * BLEConnectionImprove is 10 and SensorLogs is 20; inserting a member shifts every later value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensorFeatureType
    {
        Undefined,
        PowerSavingMode,
        ShockDetection,
        SensorSelfTest,
        RawDataCollectionRequest,
        RawDataCollectionParameters,
        RawDataCollectionResult,
        SensorMeasurementInterval,
        BatteryPercentage,
        PowerSavingConfiguration,
        BLEConnectionImprove,
        RawDataCollectionCSV,
        RMSSpeed_CalculationInput,
        RMSSpeedSlope,
        RMSSpeedOffset,
        RunningStateCalibration,
        BatteryMatrixConfiguration,
        SensorRSSIValue,
        /// <summary>
        /// By the same count, the on-demand request is 18 and its response message is 19.
        /// </summary>
        OnDemandDataCollectionRequest,
        OnDemandDataCollectionResponseMessage,
        SensorLogs
    }
}
