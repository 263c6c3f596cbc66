/*
 * Turns a pump sensor measurement response into lists of named measurement fields by overriding
 * the generic base mapper's hooks. The trends list supplies the points, and each trend's DateTime
 * is used as its timestamp. The firmware version comes from the response, or from the asset when
 * the response has none. For each trend, MapMeasurementPoint always emits a common set of fields.
 * It then adds either the 2.5+ block, with kurtosis-based bearing values and diagnostics, or the
 * older block with clamped byte bearing values. From 2.0 on it also appends a motor on/off bit
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using Pump = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperPumpSensor : MeasurementsMapperBase<Pump.PumpSensorMeasurementsResponse, Pump.PumpSensorTrend>
    {
        internal static class CumulativeKeys
        {
            internal const string OperatingTimeType = "OperatingTime";
            internal const string NumberOfStartsType = "NrOfStarts";
        }

        /// <summary>
        /// Keys under which each trend value is emitted; MapMeasurementPoint uses these strings as
        /// the field names, so renaming a value here changes the emitted key.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AccRmsVelX = "AccRmsVel_x";
            internal const string AccRmsVelY = "AccRmsVel_y";
            internal const string AccRmsVelZ = "AccRmsVel_z";
            internal const string BearingX = "Bearing_x";
            internal const string BearingY = "Bearing_y";
            internal const string BearingZ = "Bearing_z";
            internal const string BladeProblem = "BladeProblem";
            internal const string FlowTurbulence = "FlowTurbulence";
            internal const string Looseness = "Looseness";
            internal const string Misalignment = "Misalignment";
            internal const string Cavitation = "Cavitation";
            internal const string Unbalance = "Unbalance";
            internal const string Clogging = "Clogging";
            internal const string PumpStatus = "Pump_Status";
            internal const string PumpOnTime = "Pump_OnTime";
            internal const string OverallAcceleration = "OverallAccelerationVelocity";
            internal const string BearingCondition = "Pump_BearingCondition";
            internal const string PumpTemperature = "PumpTemperature";
            internal const string PumpRunningSpeed = "RunningSpeed";
            internal const string ExternalSpeed = "Motor_RunningSpeed";
            internal const string InternalSpeed = "Pump_RunningSpeed";
            internal const string KurtosisX = "Kurtosis_X";
            internal const string KurtosisY = "Kurtosis_Y"; 
            internal const string KurtosisZ = "Kurtosis_Z";
            internal const string Peak2PeakX = "PeakToPeak_X_Pump";
            internal const string Peak2PeakY = "PeakToPeak_Y_Pump";
            internal const string Peak2PeakZ = "PeakToPeak_Z_Pump";
            internal const string SyncEnableStatus = "SyncEnableStatus";
            internal const string KPIScanTime = "KPIScanTime";
            internal const string T2TScanAttemps = "T2TScanAttempts";
            internal const string BrownOutCounter = "BrownOutCounter_Pump";
            internal const string DeltaVoltage = "FullStateVoltage_Pump";
            internal const string BatteryVoltage = "ZeroStateVoltage_Pump";
            internal const string OnOffStatus = "MotorOnOff";
        }

        /// <summary>
        /// Upper limit on each axis's kurtosis (CurrentX/Y/Z) before it is added to that axis's
        /// peak-to-peak value on firmware 2.5 and later.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Upper limit for the raw byte bearing values on firmware below 2.5; a raw BearingX of 50
        /// is reported as 35.
        /// </summary>
        private const byte KurtosisMaxValueBelowFW2_5 = 35;
        /// <summary>
        /// Floor included in every bearing condition maximum, so the condition is never below 0
        /// even if all three float bearing values on the 2.5+ path are negative.
        /// </summary>
        private const byte BearingMinValue = 0;

        public MeasurementsMapperPumpSensor(IAppParameters appParameters) : base(appParameters)
        { }

        /// <summary>
        /// The common fields come first, then the version-specific block, then the on/off string.
        /// The firmware string is parsed with ToVersion and compared against the thresholds 2.5,
        /// 2.4 and 2.0.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(Pump.PumpSensorTrend trend, string firmwareVersion)
        {
            // These fields are emitted for every firmware version. OverallAcceleration is the
            // largest RMS velocity axis: X 1.2, Y 3.4, Z 2.0 gives 3.4.
            List<MeasurementDataField> fields = new List<MeasurementDataField>
            {
                MeasurementDataField.Build<float>(TrendKeys.AccRmsVelX, trend.AccRmsVelX),
                MeasurementDataField.Build<float>(TrendKeys.AccRmsVelY, trend.AccRmsVelY),
                MeasurementDataField.Build<float>(TrendKeys.AccRmsVelZ, trend.AccRmsVelZ),
                MeasurementDataField.Build<float>(TrendKeys.BladeProblem, trend.BladeProb),
                MeasurementDataField.Build<float>(TrendKeys.Cavitation, trend.Cavitation),
                MeasurementDataField.Build<float>(TrendKeys.Clogging, trend.Clogging),
                MeasurementDataField.Build<float>(TrendKeys.FlowTurbulence, trend.FlowTurbulence),
                MeasurementDataField.Build<float>(TrendKeys.Looseness, trend.Looseness),
                MeasurementDataField.Build<float>(TrendKeys.Misalignment, trend.Misalignment),
                MeasurementDataField.Build<float>(TrendKeys.PumpOnTime, trend.PumpOnTime),
                MeasurementDataField.Build<byte>(TrendKeys.PumpStatus, trend.PumpStatus),
                MeasurementDataField.Build<float>(TrendKeys.Unbalance, trend.Unbalance),
                MeasurementDataField.Build<float>(TrendKeys.OverallAcceleration, Math.Max(trend.AccRmsVelX,
                    Math.Max(trend.AccRmsVelY, trend.AccRmsVelZ))),
                MeasurementDataField.Build<float>(TrendKeys.PumpTemperature, trend.SkinTemperature),
            };

            // On 2.5 and later, every field in this block is emitted unconditionally, including
            // both speeds, even if they hold -1.
            if (firmwareVersion.ToVersion() >= "2.5".ToVersion())
            {
                // Each bearing value is peak-to-peak plus kurtosis capped at 3: Peak2PeakX 1.5
                // with CurrentX 4.2 gives 1.5 + 3 = 4.5, while CurrentX 2.0 gives 3.5.
                float bearingXValue = trend.Peak2PeakX + Math.Min(trend.CurrentX, KurtosisMaxValue);
                float bearingYValue = trend.Peak2PeakY + Math.Min(trend.CurrentY, KurtosisMaxValue);
                float bearingZValue = trend.Peak2PeakZ + Math.Min(trend.CurrentZ, KurtosisMaxValue);

                // Raw kurtosis and peak-to-peak values are emitted alongside the derived bearings.
                // BearingCondition is the largest of 0 and the three bearing values, so 4.5, 3.5
                // and 2.0 give 4.5.
                fields.AddRange(new List<MeasurementDataField>()
                {
                    MeasurementDataField.Build<float>(TrendKeys.KurtosisX, trend.CurrentX),
                    MeasurementDataField.Build<float>(TrendKeys.KurtosisY, trend.CurrentY),
                    MeasurementDataField.Build<float>(TrendKeys.KurtosisZ, trend.CurrentZ),
                    MeasurementDataField.Build<float>(TrendKeys.Peak2PeakX, trend.Peak2PeakX),
                    MeasurementDataField.Build<float>(TrendKeys.Peak2PeakY, trend.Peak2PeakY),
                    MeasurementDataField.Build<float>(TrendKeys.Peak2PeakZ, trend.Peak2PeakZ),
                    MeasurementDataField.Build<float>(TrendKeys.BearingX, bearingXValue),
                    MeasurementDataField.Build<float>(TrendKeys.BearingY, bearingYValue),
                    MeasurementDataField.Build<float>(TrendKeys.BearingZ, bearingZValue),
                    MeasurementDataField.Build<float>(TrendKeys.BearingCondition, new[] { BearingMinValue, bearingXValue, bearingYValue, bearingZValue}.Max()),
                        
                    MeasurementDataField.Build<byte>(TrendKeys.SyncEnableStatus, trend.SyncEnableStatus),
                    MeasurementDataField.Build<byte>(TrendKeys.KPIScanTime, trend.KPIScanTime),
                    MeasurementDataField.Build<byte>(TrendKeys.T2TScanAttemps, trend.T2TScanAttemps),
                    MeasurementDataField.Build<byte>(TrendKeys.BrownOutCounter, trend.BrownOutCounter),
                    MeasurementDataField.Build<ushort>(TrendKeys.DeltaVoltage, trend.FullStateVoltage),
                    MeasurementDataField.Build<ushort>(TrendKeys.BatteryVoltage, trend.ZeroStateVoltage),
                    MeasurementDataField.Build(TrendKeys.PumpRunningSpeed, trend.PumpRunningSpeed),
                    MeasurementDataField.Build<float>(TrendKeys.InternalSpeed, trend.InternalSpeed),
                    MeasurementDataField.Build<float>(TrendKeys.ExternalSpeed, trend.ExternalSpeed)
                });
            }
            else
            {
                // Between 2.4 and 2.5, each speed is added only when it is not -1, so a missing
                // reading is left out rather than emitted as -1; internal speed is never emitted
                // here.
                if (firmwareVersion.ToVersion() >= "2.4".ToVersion())
                {
                    if(IsValidValue(trend.PumpRunningSpeed))
                        fields.Add(MeasurementDataField.Build(TrendKeys.PumpRunningSpeed, trend.PumpRunningSpeed));
                    if(IsValidValue(trend.ExternalSpeed))
                        fields.Add(MeasurementDataField.Build<float>(TrendKeys.ExternalSpeed, trend.ExternalSpeed));
                }
                else
                {
                    // Below 2.4, running speed is always emitted, whatever its value, and external
                    // speed never is.
                    fields.Add(MeasurementDataField.Build(TrendKeys.PumpRunningSpeed, trend.PumpRunningSpeed));
                }
                
                // Below 2.5, bearings are byte values clamped per axis and the condition is the
                // largest clamped axis: 12, 40 and 20 become 12, 35 and 20, with condition 35.
                byte bearingX = Math.Min(trend.BearingX, KurtosisMaxValueBelowFW2_5);
                byte bearingY = Math.Min(trend.BearingY, KurtosisMaxValueBelowFW2_5);
                byte bearingZ = Math.Min(trend.BearingZ, KurtosisMaxValueBelowFW2_5);
                byte maxBearing = new[] { BearingMinValue, bearingX, bearingY, bearingZ}.Max();
                fields.Add(MeasurementDataField.Build<byte>(TrendKeys.BearingX, bearingX));
                fields.Add(MeasurementDataField.Build<byte>(TrendKeys.BearingY, bearingY));
                fields.Add(MeasurementDataField.Build<byte>(TrendKeys.BearingZ, bearingZ));
                fields.Add(MeasurementDataField.Build<byte>(TrendKeys.BearingCondition, maxBearing));
            }

            // The on/off string is appended for 2.0 and later on both branches above, so it is
            // always the last field when present.
            if (firmwareVersion.ToVersion() >= "2.0".ToVersion())
            {
                fields.Add(MeasurementDataField.Build(TrendKeys.OnOffStatus,
                    GetMotorOnOffBitmask(trend.TimeIndexData)));
            }

            return fields;
        }

        /// <summary>
        /// Every trend in the response becomes one measurement point.
        /// </summary>
        protected override IEnumerable<Pump.PumpSensorTrend> GetMeasurementPoints(Pump.PumpSensorMeasurementsResponse measurements) => measurements.Trends;

        /// <summary>
        /// The trend's DateTime is passed through unchanged as the point's timestamp in seconds.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(Pump.PumpSensorTrend trend) => trend.DateTime;

        /// <summary>
        /// The response's firmware version wins; the asset's version is used only when the
        /// response's is null.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, Pump.PumpSensorMeasurementsResponse measurements) => measurements.FirmwareVersion ?? asset.FirmwareVersion;

        /// <summary>
        /// Maps each element to one character, 1 to "1" and any other value to "0": [1, 0, 2, 1]
        /// gives "1001", and an empty array gives an empty string.
        /// </summary>
        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            return string.Join("", timeIndexData.Select(bit => bit == 1 ? "1" : "0"));
        }
        /// <summary>
        /// Only exactly -1 counts as invalid; NaN and other negative values pass.
        /// </summary>
        private bool IsValidValue(float value)
        {
            return value != -1;
        }
    }
}
