/*
 * Turns an Edwin measurement response into lists of named measurement fields, one list per trend,
 * for MeasurementsMapperBase. GetMeasurementPoints exposes the response's TrendList,
 * GetMeasurementPointTimestampSeconds reads each trend's own timestamp, and GetFirmwareVersion
 * picks a version string. MapMeasurementPoint uses a firmware version to decide which fields a
 * trend yields. Eight fields appear at every version; the rest depend on two firmware thresholds
 * and on bit 6 of BearingFlags, which decides whether Peak is reported as acceleration or
 * velocity.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperEdwin : MeasurementsMapperBase<EdwinMeasurementResponse, EdwinTrend>
    {
        /// <summary>
        /// Names passed to MeasurementDataField.Build as field names, so changing a value changes
        /// what is emitted for that field.
        /// </summary>
        public class TrendKeys
        {
            public const string IndexType = "Index";
            public const string AccRMSType = "RMS";
            public const string KurtosisType = "Kurtosis";
            public const string SkewnessType = "Skewness";
            /// <summary>
            /// Despite its name, this key carries the raw Peak value, and only for firmware older
            /// than Ver2019_04_03_2; the computed ratio uses CrestFactorType instead.
            /// </summary>
            public const string PeakType = "CrestFactor";
            public const string FormFactorType = "FormFactor";
            public const string TemperatureTopType = "TemperatureTop";
            public const string TemperatureBottomType = "TemperatureBottom";
            public const string TemperatureMcuType = "TemperatureMCU";
            public const string BearingFlagsType = "BearingFlags";
            public const string VelocityRMSType = "VelocityRMS";
            public const string PeakAccType = "PeakAcc";
            public const string PeakVelocityType = "PeakVelocity";
            public const string CrestFactorType = "CrestFactorNew";
            public const string IndexInnerRace = "IndexInnerRace";
            public const string IndexOuterRace = "IndexOuterRace";
            public const string IndexRollerRace = "IndexRollerRace";
            public const string IndexCageRace = "IndexCageRace";
            public const string VibrationOverRange = "VibrationOverRange";
            public const string BatteryPercentage = "BatteryPercentage";
            public const string BrownoutDetection = "BrownoutDetection";
        }

        public MeasurementsMapperEdwin(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(EdwinTrend trend, string firmwareVersion)
        {
            // These eight fields are emitted whatever the firmware version; everything added below
            // is version-dependent.
            var fieldList = new List<MeasurementDataField>
            {
                MeasurementDataField.Build<uint>(TrendKeys.IndexType, trend.Idx),
                MeasurementDataField.Build<float>(TrendKeys.AccRMSType, trend.AccRMS),
                MeasurementDataField.Build<float>(TrendKeys.KurtosisType, trend.Kurtosis),
                MeasurementDataField.Build<float>(TrendKeys.SkewnessType, trend.Skewness),
                MeasurementDataField.Build<float>(TrendKeys.FormFactorType, trend.FormFactor),
                MeasurementDataField.Build<int>(TrendKeys.TemperatureBottomType, trend.TemperatureBottom),
                MeasurementDataField.Build<int>(TrendKeys.BearingFlagsType, trend.BearingFlags),
                MeasurementDataField.Build<byte>(TrendKeys.VibrationOverRange, trend.VibrationOverRange)
            };

            
            // Firmware is compared after an explicit conversion to EdwinVersion. Below this
            // threshold only the legacy branch runs, giving 8 + 3 = 11 fields and no velocity,
            // race-index or crest factor values.
            if ((EdwinVersion) firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
            {
                fieldList.Add(MeasurementDataField.Build<float>(TrendKeys.VelocityRMSType, trend.VelRMS));
                fieldList.Add(MeasurementDataField.Build<byte>(TrendKeys.IndexInnerRace, trend.IndexInnerRace));
                fieldList.Add(MeasurementDataField.Build<byte>(TrendKeys.IndexOuterRace, trend.IndexOuterRace));
                fieldList.Add(MeasurementDataField.Build<byte>(TrendKeys.IndexRollerRace, trend.IndexRollerRace));
                
                // From Ver3_2_8 the brownout and battery fields replace IndexCageRace. Only
                // firmware between the two thresholds emits the cage race index.
                if ((EdwinVersion) firmwareVersion >= FirmwareVersions.Ver3_2_8)
                {
                    // Build's type argument is inferred here from BrownoutDetected rather than
                    // written out.
                    fieldList.Add(MeasurementDataField.Build(TrendKeys.BrownoutDetection, trend.BrownoutDetected));
                    fieldList.Add(MeasurementDataField.Build<byte>(TrendKeys.BatteryPercentage, trend.BatteryPercentage));
                }
                else
                {
                    fieldList.Add(MeasurementDataField.Build<byte>(TrendKeys.IndexCageRace, trend.IndexCageRace));
                }
                
                // Only the low byte of BearingFlags is tested, via bit index 6. If the bit is set,
                // Peak is treated as an acceleration peak against AccRMS; otherwise it is treated
                // as a velocity peak against VelRMS.
                if (ByteUtils.GetBit((byte) trend.BearingFlags, 6))
                {
                    fieldList.Add(MeasurementDataField.Build<float>(TrendKeys.PeakAccType, trend.Peak));
                    // The crest factor is skipped when its RMS is zero, so no infinite or NaN
                    // value is emitted. Example: Peak 3.0 with AccRMS -1.5 gives |3.0 / -1.5| =
                    // 2.0.
                    if (trend.AccRMS != 0)
                        fieldList.Add(MeasurementDataField.Build<float>(TrendKeys.CrestFactorType,
                            Math.Abs(trend.Peak / trend.AccRMS)));
                }
                else
                {
                    fieldList.Add(MeasurementDataField.Build<float>(TrendKeys.PeakVelocityType, trend.Peak));
                    if (trend.VelRMS != 0)
                        fieldList.Add(MeasurementDataField.Build<float>(TrendKeys.CrestFactorType,
                            Math.Abs(trend.Peak / trend.VelRMS)));
                }
            }
            else
            {
                // Older firmware reports Peak under the legacy "CrestFactor" key, plus the top and
                // MCU temperatures that the newer branches omit.
                fieldList.Add(MeasurementDataField.Build<float>(TrendKeys.PeakType, trend.Peak));
                fieldList.Add(MeasurementDataField.Build<int>(TrendKeys.TemperatureTopType, trend.TemperatureTop));
                fieldList.Add(MeasurementDataField.Build<int>(TrendKeys.TemperatureMcuType, trend.TemperatureMcu));
            }
            
            return fieldList;
        }

        protected override IEnumerable<EdwinTrend> GetMeasurementPoints(
            EdwinMeasurementResponse measurements) => measurements.TrendList;

        /// <summary>
        /// Each trend carries its own timestamp in seconds; it is passed through unchanged.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(EdwinTrend trend) => trend.Timestamp;

        /// <summary>
        /// The version reported in the response wins; the asset's stored version is only a
        /// fallback, and the result is null if both are null.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, EdwinMeasurementResponse measurements)
            => measurements.FirmwareVersion ?? asset.FirmwareVersion;
    }
}
