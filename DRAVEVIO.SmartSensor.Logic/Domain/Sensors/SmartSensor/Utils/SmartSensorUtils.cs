using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// Smart sensor defaults. The feature-request builders return null, and every sensor counts as
    /// active.
    /// </summary>
    public class SmartSensorUtils : ISensorUtils
    {
        public virtual SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction) => null;

        public virtual SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest) => null;

        /// <summary>
        /// The passkey is numeric and 1 to 4 characters long, with "0" as the default.
        /// </summary>
        public virtual PasswordInformation GetPasswordInformation()
        {
            return new PasswordInformation
            {
                DefaultPasskey = "0",
                MinPasswordLength = 1,
                MaxPasswordLength = 4,
                IsNumericPassword = true,
                IsAidSupported = true
            };
        }

        public virtual IEnumerable<OperatingModeItem> GetOperatingModes() => new[] { new OperatingModeItem(OperatingMode.StandardMode, true) };

        /// <summary>
        /// A sensor can be replaced by a smart sensor, pump or generic machine sensor.
        /// </summary>
        public virtual SensorType[] GetSupportedSensorTypesForReplacement() => new[] { SensorType.SmartSensor, SensorType.Pump, SensorType.GenericMachine };

        public virtual bool IsSensorActive(AssetExtendedResponse asset) => true;
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Utils
{
    public class FirmwareUtilsSmartSensor : ISensorFirmwareUtils
    {
        /// <summary>
        /// Each flag is added only when the firmware details carry the matching property. With none
        /// set, the result is an empty array.
        /// </summary>
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails)
        {
            var flags = new List<FirmwareUpdateClearFlag>();

            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.ClearTrendData))
                flags.Add(FirmwareUpdateClearFlag.TrendData);
            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.ClearTagConfig))
                flags.Add(FirmwareUpdateClearFlag.TagConfig);
            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.ClearNameplateData))
                flags.Add(FirmwareUpdateClearFlag.NameplateData);
            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.ClearFlashData))
                flags.Add(FirmwareUpdateClearFlag.FlashData);
            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.EnablePasskeyRecovery))
                flags.Add(FirmwareUpdateClearFlag.PasskeyRecovery);

            return flags.ToArray();
        }
    }

    public class SensorActivationSmartSensor : ISensorActivation
    {
        private const int SensorIdLength = 12;
        private const string SensorIdKey = "SN";

        public SensorActivationSmartSensor(SensorTypeKey sensorType)
        {
            Key = sensorType;
        }

        public SensorTypeKey Key { get; }

        public List<ActivationMethod> GetActivationMethods(string firwareVersion) => new List<ActivationMethod> { ActivationMethod.Vibration, ActivationMethod.ManualFlip };

        /// <summary>The id is the sensor's Bluetooth name: the letter of its type (as the SDK's device configs tell them apart) and 12 hex digits.</summary>
        public bool IsSensorIdMatching(string sensorId)
        {
            // Dashes are removed first. For example, "P-1234-5678-9ABC" becomes "P123456789ABC",
            // which has 13 characters.
            var id = sensorId?.Replace("-", string.Empty);
            // Pump uses 'P' and GenericMachine uses 'G'; every other type uses 'S'. The comparison
            // is case-sensitive.
            var prefix = Key.SensorType == SensorType.Pump ? 'P' : Key.SensorType == SensorType.GenericMachine ? 'G' : 'S';
            // The id must be 13 characters: the prefix plus 12 hex digits. Twelve hex digits are
            // 48 bits, so they always fit in a long. A null id fails the length check.
            return id?.Length == SensorIdLength + 1 && id[0] == prefix &&
                long.TryParse(id.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        public string GetSensorIdFromQrCode(string qrCode)
        {
            // For an absolute URI, the id is taken from its "SN" query value; any other text is
            // taken as the id itself. A missing value or an id that does not match gives null, and
            // a matching id is returned with its dashes kept.
            var id = Uri.IsWellFormedUriString(qrCode, UriKind.Absolute) ? HttpUtility.ParseQueryString(new Uri(qrCode).Query).Get(SensorIdKey) : qrCode;
            return IsSensorIdMatching(id) ? id : null;
        }
    }

    /// <summary>
    /// Connection improvement: the sensor config values that the sensor type (package drop) suggests, as properties named after the config features.
    /// </summary>
    public class ConnectionImprovementConfigSmartSensor : IConnectionImprovementConfig
    {
        /// <summary>
        /// Sensor type properties whose key starts with this prefix hold suggested values. The rest
        /// of the key names the config feature, so "ConnectionImprovement_X" suggests a value for
        /// X.
        /// </summary>
        protected virtual string SuggestedValuePrefix => "ConnectionImprovement_";

        /// <summary>
        /// Values are compared as strings, so a feature value of 5 matches a suggested "5". With no
        /// suggested values, the check is true. A null sensor or feature list is false whenever
        /// anything is suggested.
        /// </summary>
        public bool HasSuggestedValues(SensorDetailsResponse sensor, SensorTypeResponse sensorType) =>
            GetSuggestedValues(sensorType).All(s => sensor?.Features?.Any(f => f.FeatureKey == s.Key && Equals(f.FeatureValue?.ToString(), s.Value)) == true);

        public bool HasSuggestedValues(SensorConfigData config, SensorTypeResponse sensorType) =>
            GetSuggestedValues(sensorType).All(s => config?.Any(f => f.FeatureKey == s.Key && Equals(f.FeatureValue?.ToString(), s.Value)) == true);

        public bool ApplySuggestedValuesToConfig(SensorConfigData config, SensorTypeResponse sensorType)
        {
            var applied = false;
            foreach (var suggested in GetSuggestedValues(sensorType))
            {
                // Suggested keys that are missing from the config are skipped.
                var feature = config?.FirstOrDefault(f => f.FeatureKey == suggested.Key);
                if (feature != null)
                {
                    feature.FeatureValue = suggested.Value;
                    // The config is marked modified even when the new value equals the old one. It
                    // returns true if at least one feature was overwritten.
                    config.IsModifiedFlag = applied = true;
                }
            }

            return applied;
        }

        public SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorType)
        {
            return new SensorFeatureRequest
            {
                SensorIdentifier = asset?.DeviceID,
                Features = GetSuggestedValues(sensorType).Select(s => new SensorFeatureValueRequest { FeatureKey = s.Key, FeatureValue = s.Value }).ToList()
            };
        }

        public virtual bool IsRebootRequired() => true;

        /// <summary>
        /// A null sensor type or property list gives no suggested values instead of throwing.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetSuggestedValues(SensorTypeResponse sensorType) =>
            sensorType?.TypeProperties?.Where(p => p.PropertyKey?.StartsWith(SuggestedValuePrefix) == true)
                .Select(p => new KeyValuePair<string, string>(p.PropertyKey.Substring(SuggestedValuePrefix.Length), p.PropertyValue?.ToString()))
            ?? Enumerable.Empty<KeyValuePair<string, string>>();
    }
}
