using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    /// <summary>
    /// Data areas a firmware update may clear on the sensor.
    /// </summary>
    public enum FirmwareUpdateClearFlag
    {
        TrendData,
        PasskeyRecovery,
        TagConfig,
        FlashData,
        NameplateData,
        Time
    }

    public interface ISensorFirmwareUtils
    {
        /// <summary>
        /// Takes both the file and its details, so the flags depend on the particular file, not
        /// only on the sensor type.
        /// </summary>
        IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails);
    }

    public interface ISensorUtils
    {
        SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction);

        SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest);

        PasswordInformation GetPasswordInformation();

        IEnumerable<OperatingModeItem> GetOperatingModes();

        SensorType[] GetSupportedSensorTypesForReplacement();

        /// <summary>
        /// Decided from the asset record alone, without a connection to the sensor.
        /// </summary>
        bool IsSensorActive(AssetExtendedResponse asset);
    }

    /// <summary>
    /// Keyed by SensorTypeKey so that one implementation is picked per sensor type.
    /// </summary>
    public interface ISensorActivation
    {
        SensorTypeKey Key { get; }

        /// <summary>
        /// The methods depend on the firmware version, so one sensor type can offer different
        /// methods across versions.
        /// </summary>
        List<ActivationMethod> GetActivationMethods(string firwareVersion);

        bool IsSensorIdMatching(string sensorId);

        string GetSensorIdFromQrCode(string qrCode);
    }

    /// <summary>
    /// Also keyed per sensor type; these flags switch steps of the commissioning flow on or off for
    /// that type.
    /// </summary>
    public interface ISensorCommissioning
    {
        SensorTypeKey Key { get; }

        bool IsAddPlantEnabled { get; }

        bool IsMountingSettingsEnabled { get; }

        bool IsVerificationRequired { get; }

        bool IsAssetSerialNumberEnabled { get; }

        string GetSensorIdFromQrCode(string qrCode);
    }

    /// <summary>
    /// HasSuggestedValues has one overload for sensor details and one for a local config, so the
    /// check works on either.
    /// </summary>
    public interface IConnectionImprovementConfig
    {
        bool HasSuggestedValues(SensorDetailsResponse sensor, SensorTypeResponse sensorType);

        bool HasSuggestedValues(SensorConfigData config, SensorTypeResponse sensorType);

        bool ApplySuggestedValuesToConfig(SensorConfigData config, SensorTypeResponse sensorType);

        SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorType);

        bool IsRebootRequired();
    }

    /// <summary>
    /// Every Build...Async method takes the firmware version, so the fields offered can change
    /// between firmware versions.
    /// </summary>
    public interface INameplateModelBuilder
    {
        IEnumerable<PackageDropAssetProperty> AssetTypeProperties { get; }

        Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion);

        /// <summary>
        /// nameplateModels defaults to null, so implementations must also work without it.
        /// </summary>
        Task<IEnumerable<NameplateModel>> BuildAdditionalParametersAsync(NameplateData nameplate, string firmwareVersion, IEnumerable<NameplateModel> nameplateModels = null);

        Task<IEnumerable<NameplateModel>> BuildRegreasingParametersAsync(NameplateData nameplate, string firmwareVersion);

        Task<IEnumerable<NameplateModel>> BuildCartridgeParametersAsync(NameplateData nameplate, string firmwareVersion);

        Task<IEnumerable<NameplateModel>> BuildMountingParametersAsync(NameplateData nameplate, string firmwareVersion);

        /// <summary>
        /// There are separate builders for the sensor and for the server; only the server one takes
        /// includeExtras.
        /// </summary>
        NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels);

        NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras);

        Task<NameplateData> BuildNameplateDataItemForServerAsync(string assetPropertyTypeKey, string value);

        void ResetNameplateItemValue(NameplateModel nameplate, AssetPropertyResponse assetProp);

        bool HasOptionalFields();

        bool SetNameplateQRValue(NameplateModel targetNameplateItem, string qrCodeValue, IEnumerable<NameplateModel> nameplateModels);
    }

    public interface INameplateValidator
    {
        /// <summary>
        /// Failures come back as a flag and a message rather than an exception, so the message can
        /// be shown directly.
        /// </summary>
        Task<(bool isValid, string message)> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string firmwareVersion);

        Task<(bool isValid, string message)> ValidateValueAsync(NameplateModel nameplate);

        /// <summary>
        /// Results go through onRelevantValue rather than a return value, so one call can report
        /// several values.
        /// </summary>
        Task CalculateRelevantValuesAsync(NameplateModel nameplate, IEnumerable<NameplateModel> nameplates, string firmwareVersion, Action<string, string> onRelevantValue);
    }
}
