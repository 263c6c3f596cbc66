using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils
{
    /// <summary>
    /// Maps flow event identifiers to localized status texts. An unknown identifier gives null.
    /// </summary>
    internal class EventTranslatorSmartSensor : EventTranslatorBase
    {
        public EventTranslatorSmartSensor(ILocalization localization) : base(localization)
        {
        }

        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                // The raw data authentication step shows the same booting text as normal
                // authentication.
                case "Authenticating":
                case "ss_raw_data_authenticating":
                    return Localization.GetString("SmartSensorEvent_Booting");
                case "ReadingBattery":
                    return Localization.GetString("SmartSensorEvent_ReadingBattery");
                case "ReadingNameplate":
                    return Localization.GetString("SmartSensorEvent_ReadingNameplate");
                case "SelfTest":
                    return Localization.GetString("SmartSensorEvent_SelfTest");
                case "ReadingCumulative":
                    return Localization.GetString("SmartSensorEvent_ReadingCumulative");
                case "ReadingTrend":
                    // The payload must be a boxed int here; any other type throws
                    // InvalidCastException.
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), (int)payload);
                case "ReadingTrendProgress":
                    // The payload must be a SmartSensorTrendProgress. Current is shown plus one,
                    // so Current 0 with Total 12 displays as 1 and 12.
                    var progress = (SmartSensorTrendProgress)payload;
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), progress.Current + 1, progress.Total);
                case "ss_raw_data_read":
                    return Localization.GetString("SmartSensorEvent_ReadingRawData");
                case "ReadingTrendOnDemand":
                    return Localization.GetString("SmartSensorEvent_ReadingTrendOnDemand");
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Nameplate builder keyed to SmartSensor.
    /// </summary>
    public class NameplateModelBuilderSmartSensor : NameplateModelBuilderBase
    {
        public NameplateModelBuilderSmartSensor(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(SensorTypeKey.SmartSensor, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        /// <summary>
        /// Lets subclasses reuse this builder under another sensor type key.
        /// </summary>
        protected NameplateModelBuilderSmartSensor(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }

    /// <summary>
    /// Checks nameplate values against the rules the package drop gives per property (mandatory, validation expression).
    /// </summary>
    public class NameplateValidatorSmartSensor : INameplateValidator
    {
        /// <summary>
        /// The sensor type defaults to SmartSensor; the pump and generic machine validators pass
        /// their own type.
        /// </summary>
        public NameplateValidatorSmartSensor(ILocalization localization, MeasurementUnitUtils measurementUnitUtils, SensorType sensorType = SensorType.SmartSensor)
        {
            Localization = localization;
            MeasurementUnitUtils = measurementUnitUtils;
            SensorType = sensorType;
        }

        protected ILocalization Localization { get; }

        protected MeasurementUnitUtils MeasurementUnitUtils { get; }

        protected SensorType SensorType { get; }

        /// <summary>
        /// Stops at the first invalid entry. Its message is returned, falling back to the property
        /// description and then the property name. A null list counts as valid.
        /// </summary>
        public virtual async Task<(bool isValid, string message)> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string firmwareVersion)
        {
            foreach (var nameplate in nameplates ?? Enumerable.Empty<NameplateModel>())
            {
                var result = await ValidateValueAsync(nameplate);
                if (!result.isValid)
                    return (false, result.message ?? nameplate.PropertyDescription ?? nameplate.PropertyName);
            }

            return (true, null);
        }

        public virtual Task<(bool isValid, string message)> ValidateValueAsync(NameplateModel nameplate)
        {
            // A null nameplate gives a null value and is handled as empty below.
            var value = nameplate?.PrimaryValue;

            // An empty or whitespace value is valid unless the property is mandatory. A null
            // nameplate counts as not mandatory.
            if (string.IsNullOrWhiteSpace(value))
                return Task.FromResult((!(nameplate?.IsMandatory ?? false), (string)null));

            // Regex.IsMatch succeeds on a match anywhere in the value unless the pattern is
            // anchored: the pattern \d+ accepts "a1".
            if (!string.IsNullOrEmpty(nameplate.ValidationExpression) && !Regex.IsMatch(value, nameplate.ValidationExpression))
                return Task.FromResult((false, nameplate.ValidationDescription));

            return Task.FromResult((true, (string)null));
        }

        /// <summary>
        /// Produces no derived values here and completes at once; subclasses may override it.
        /// </summary>
        public virtual Task CalculateRelevantValuesAsync(NameplateModel nameplate, IEnumerable<NameplateModel> nameplates, string firmwareVersion,
            Action<string, string> onRelevantValue) => Task.CompletedTask;
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
    using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;

    /// <summary>
    /// Same builder base as the smart sensor, keyed to Pump.
    /// </summary>
    public class NameplateModelBuilderPumpSensor : NameplateModelBuilderBase
    {
        public NameplateModelBuilderPumpSensor(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(SensorTypeKey.Pump, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }

    /// <summary>
    /// Same rules as the smart sensor validator, with SensorType.Pump.
    /// </summary>
    public class NameplateValidatorPumpSensor : NameplateValidatorSmartSensor
    {
        public NameplateValidatorPumpSensor(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils, SensorType.Pump)
        {
        }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Utils
{
    using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;

    /// <summary>
    /// Same rules as the smart sensor validator, with SensorType.GenericMachine.
    /// </summary>
    public class NameplateValidatorGenericMachine : NameplateValidatorSmartSensor
    {
        public NameplateValidatorGenericMachine(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils, SensorType.GenericMachine)
        {
        }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

    /// <summary>
    /// Commissioning rules of a sensor type that has no own ones: every step is shown, the sensor id comes from its activation QR code.
    /// The mounting page builds its items with the type's nameplate builder, so a type without one (ambient, ECM drive, SMART HMI) has none.
    /// </summary>
    public class SensorCommissioningDefault : ISensorCommissioning
    {
        public SensorCommissioningDefault(SensorTypeKey sensorTypeKey)
        {
            Key = sensorTypeKey;
        }

        public SensorTypeKey Key { get; }

        public virtual bool IsAddPlantEnabled => true;

        /// <summary>
        /// True only when a nameplate builder is registered for this key.
        /// </summary>
        public virtual bool IsMountingSettingsEnabled => DependencyManager.IsSupported<INameplateModelBuilder>(Key);

        public virtual bool IsVerificationRequired => true;

        public virtual bool IsAssetSerialNumberEnabled => true;

        /// <summary>
        /// Null when no activation is registered for this key.
        /// </summary>
        public virtual string GetSensorIdFromQrCode(string qrCode) =>
            DependencyManager.ResolveKeyedOrDefault<ISensorActivation>(Key)?.GetSensorIdFromQrCode(qrCode);
    }
}
