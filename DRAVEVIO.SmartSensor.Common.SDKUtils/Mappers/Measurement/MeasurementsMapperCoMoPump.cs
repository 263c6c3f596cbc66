/*
 * Turns a pump sensor's measurements response into flat lists of named measurement fields, one
 * list per trend record. The overrides give the base mapper the trend records, each record's
 * timestamp, the firmware version and the field list for one record. MapMeasurementPoint always
 * emits a common set of fault and temperature fields. It then branches on firmware version,
 * because the record carries vibration and bearing data in different properties at or above 5.4.1,
 * from 5.3.3 up to 5.4.1, and below 5.3.3. BuildBearingKPI and BuildOverallVibrationKPI derive the
 * bearing and overall values from per-axis data in more than one branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperCoMoPump : MeasurementsMapperBase<CoMoPumpMeasurementsResponse, CoMoPumpTrendData>
    {
        /// <summary>
        /// String keys under which each value is emitted; a value's key stays the same across
        /// firmware branches even when its source property differs, so downstream consumers see one
        /// naming scheme.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AccRmsVelX = "AccRmsVel_x";
            internal const string AccRmsVelY = "AccRmsVel_y";
            internal const string AccRmsVelZ = "AccRmsVel_z";
            internal const string RunningSpeed = "RunningSpeed";

            internal const string BearingX = "Bearing_x";
            internal const string BearingY = "Bearing_y";
            internal const string BearingZ = "Bearing_z";
            internal const string KurtosisX = "Kurtosis_X";
            internal const string KurtosisY = "Kurtosis_Y";
            internal const string KurtosisZ = "Kurtosis_Z";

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
            internal const string PeakToPeakXType = "PeakToPeak_X_Pump";
            internal const string PeakToPeakYType = "PeakToPeak_Y_Pump";
            internal const string PeakToPeakZType = "PeakToPeak_Z_Pump";
            internal const string MotorOnOffType = "MotorOnOff";
            internal const string RMSAccelerationWBType = "RMSAccelerationWB";
            internal const string RMSAccelerationHFType = "RMSAccelerationHF";
            internal const string RMSDisplacementNBXType = "RMSDisplacementNB_x";
            internal const string RMSDisplacementNBYType = "RMSDisplacementNB_y";
            internal const string RMSDisplacementNBZType = "RMSDisplacementNB_z";
            internal const string RMSDisplacementWBType = "RMSDisplacementWB";
            internal const string Peak2PeakAccelerationWBType = "Peak2PeakAccelerationWB";
            internal const string CrestFactorXType = "CrestFactor_x";
            internal const string CrestFactorYType = "CrestFactor_y";
            internal const string CrestFactorZType = "CrestFactor_z";
            internal const string CrestFactorAccelerationWBType = "CrestFactorAccelerationWB";
            internal const string KurtosisAccelerationWBType = "KurtosisAccelerationWB";
            internal const string FormFactorXType = "FormFactor_x";
            internal const string FormFactorYType = "FormFactor_y";
            internal const string FormFactorZType = "FormFactor_z";
            internal const string FormFactorAccelerationWBType = "FormFactorAccelerationWB";
            internal const string SkewnessXType = "Skewness_x";
            internal const string SkewnessYType = "Skewness_y";
            internal const string SkewnessZType = "Skewness_z";
            internal const string SkewnessFactorAccelerationWBTypeType = "SkewnessFactorAccelerationWB";
            internal const string EarlySPDKPI1Type = "EarlySPDKPI1";
            internal const string EarlySPDKPI2Type = "EarlySPDKPI2";
            internal const string EarlySPDKPI3Type = "EarlySPDKPI3";
            internal const string MotorTimeDomainAnalysis1Type = "MotorTimeDomainAnalysis1";
            internal const string MotorTimeDomainAnalysis2Type = "MotorTimeDomainAnalysis2";
            internal const string MotorTimeDomainAnalysis3Type = "MotorTimeDomainAnalysis3";
            internal const string VectorSumof3VibrationAplitudeNBType = "VectorSumof3VibrationAplitudeNB";
            internal const string VectorSumof3VibrationDirectionNBType = "VectorSumof3VibrationDirectionNB";
            internal const string SpeedHarmonicsVelocityIntermediateKPIsType = "SpeedHarmonicsVelocityIntermediateKPIs";
            internal const string SpeedHarmonicsAccelerationIntermediateKPIsType = "SpeedHarmonicsAccelerationIntermediateKPIs";
            internal const string BearingIntermediateKPIType = "BearingIntermediateKPI";
            internal const string VelocityRMSXType = "VelocityRMS_x";
            internal const string VelocityRMSYType = "VelocityRMS_y";
            internal const string VelocityRMSZType = "VelocityRMS_z";
            internal const string VelocityRMSWBType = "VelocityRMSWB";
            internal const string TrendDataQualityType = "TrendDataQuality";
        }
        /// <summary>
        /// Cap on each axis's kurtosis term before it is added to the peak-to-peak value in
        /// BuildBearingKPI, so a kurtosis spike adds at most 3 to a bearing value.
        /// </summary>
        const int KurtosisMaxValue = 3;
        /// <summary>
        /// Cap on the raw per-axis bearing byte reported by firmware older than 5.3.3, so every
        /// emitted Bearing_x/y/z and the bearing condition lie in 0..35.
        /// </summary>
        const byte KurtosisMaxValueBelowFW5_3_3 = 35;

        /// <summary>
        /// Floor for the bearing condition: it is included in the Max so the condition is never
        /// below zero.
        /// </summary>
        const byte BearingMinValue = 0;

        /// <summary>
        /// Application parameters are handed straight to the base mapper; this class keeps no state
        /// of its own, so one instance can map any number of trends.
        /// </summary>
        public MeasurementsMapperCoMoPump(IAppParameters appParameters) : base(appParameters) { }

        /// <summary>
        /// Builds every field for one trend record; firmwareVersion chooses which trend properties
        /// are read, and the returned list is common fields first, then MotorOnOff when present,
        /// then the version-specific fields.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(CoMoPumpTrendData trend, string firmwareVersion)
        {
            // These nine fields are emitted for every firmware version; note the PumpTemperature
            // key is filled from the record's SkinTemperature.
            var measurements = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.BladeProblem, trend.BladeProb),
                MeasurementDataField.Build(TrendKeys.Cavitation, trend.Cavitation),
                MeasurementDataField.Build(TrendKeys.Clogging, trend.Clogging),
                MeasurementDataField.Build(TrendKeys.FlowTurbulence, trend.FlowTurbulence),
                MeasurementDataField.Build(TrendKeys.Looseness, trend.Looseness),
                MeasurementDataField.Build(TrendKeys.Misalignment, trend.Misalignment),
                MeasurementDataField.Build(TrendKeys.RunningSpeed, trend.RunningSpeed),
                MeasurementDataField.Build(TrendKeys.Unbalance, trend.Unbalance),
                MeasurementDataField.Build(TrendKeys.PumpTemperature, trend.SkinTemperature),
            };

            // MotorOnOff is added only when the record carries time-index data; the bitmask maps 1
            // to '1' and every other value to '0', so [0, 1, 2, 1] becomes "0101".
            if (trend.TimeIndexData != null)
                measurements.Add(MeasurementDataField.Build(TrendKeys.MotorOnOffType, GetMotorOnOffBitmask(trend.TimeIndexData)));

            // Firmware 5.4.1 and newer reports velocity in VelocityRmsNB and the detailed
            // statistics in a nested VibrationKpi object; both are read without null checks, so
            // records from this firmware must populate them.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("5.4.1"))
            {
                // Cached because nearly every field below reads from this one nested object.
                var vibrationKPI = trend.VibrationKpi;
                measurements.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.TrendDataQualityType, trend.DataHealth),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSWBType, trend.VelocityRmsWB),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelX, trend.VelocityRmsNB.X),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelY, trend.VelocityRmsNB.Y),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelZ, trend.VelocityRmsNB.Z),
                    BuildOverallVibrationKPI(trend.VelocityRmsNB),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSXType, vibrationKPI.RmsAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSYType, vibrationKPI.RmsAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSZType, vibrationKPI.RmsAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationHFType, vibrationKPI.RmsAccelerationHF),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationWBType, vibrationKPI.RmsAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBXType, vibrationKPI.RmsDisplacementNB.X),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBYType, vibrationKPI.RmsDisplacementNB.Y),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBZType, vibrationKPI.RmsDisplacementNB.Z),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementWBType, vibrationKPI.RmsDisplacementWB),
                    MeasurementDataField.Build(TrendKeys.CrestFactorXType, vibrationKPI.CrestFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.CrestFactorYType, vibrationKPI.CrestFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.CrestFactorZType, vibrationKPI.CrestFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.CrestFactorAccelerationWBType, vibrationKPI.CrestFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.KurtosisX, vibrationKPI.KurtosisAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.KurtosisY, vibrationKPI.KurtosisAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.KurtosisZ, vibrationKPI.KurtosisAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.KurtosisAccelerationWBType, vibrationKPI.KurtosisAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakXType, vibrationKPI.P2PAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakYType, vibrationKPI.P2PAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakZType, vibrationKPI.P2PAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakAccelerationWBType, vibrationKPI.P2PAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.FormFactorXType, vibrationKPI.FormFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.FormFactorYType, vibrationKPI.FormFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.FormFactorZType, vibrationKPI.FormFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.FormFactorAccelerationWBType, vibrationKPI.FormFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.SkewnessXType, vibrationKPI.SkewenessAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.SkewnessYType, vibrationKPI.SkewenessAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.SkewnessZType, vibrationKPI.SkewenessAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.SkewnessFactorAccelerationWBTypeType, vibrationKPI.SkewenessAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI1Type, vibrationKPI.EarlySpdKpi1),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI2Type, vibrationKPI.EarlySpdKpi2),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI3Type, vibrationKPI.EarlySpdKpi3),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis1Type, vibrationKPI.TimeDomainAnalysis1),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis2Type, vibrationKPI.TimeDomainAnalysis2),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis3Type, vibrationKPI.TimeDomainAnalysis3),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationAplitudeNBType, vibrationKPI.VectorSumof3VibrationAplitudeNB),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationDirectionNBType, vibrationKPI.VectorSumof3VibrationDirectionNB),
                    MeasurementDataField.Build(TrendKeys.SpeedHarmonicsVelocityIntermediateKPIsType, vibrationKPI.SpeedHarmonicsVelocityKpi),
                    MeasurementDataField.Build(TrendKeys.SpeedHarmonicsAccelerationIntermediateKPIsType, vibrationKPI.SpeedHarmonicsAccelerationKpi),
                    MeasurementDataField.Build(TrendKeys.BearingIntermediateKPIType, vibrationKPI.BearingKpi),
                });

                // Bearing values for this branch come from the narrow-band peak-to-peak
                // acceleration plus the capped narrow-band kurtosis, using the same formula as the
                // 5.3.3 branch.
                measurements.AddRange(BuildBearingKPI(vibrationKPI.P2PAccelerationNB, vibrationKPI.KurtosisAccelerationNB));
            }
            else
            {
                // Firmware older than 5.4.1 reports per-axis velocity in AccRmsVelocity, which
                // feeds both the per-axis fields and the overall value.
                measurements.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.AccRmsVelX, trend.AccRmsVelocity.X),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelY, trend.AccRmsVelocity.Y),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelZ, trend.AccRmsVelocity.Z),
                    BuildOverallVibrationKPI(trend.AccRmsVelocity),
                });

                // Firmware from 5.3.3 up to 5.4.1 sends kurtosis in the Current property and
                // peak-to-peak in PeakToPeak; they are emitted under the Kurtosis and PeakToPeak
                // keys and also combined into bearing values.
                if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("5.3.3"))
                {
                    measurements.AddRange(new List<MeasurementDataField>
                    {
                        MeasurementDataField.Build(TrendKeys.KurtosisX, trend.Current.X),
                        MeasurementDataField.Build(TrendKeys.KurtosisY, trend.Current.Y),
                        MeasurementDataField.Build(TrendKeys.KurtosisZ, trend.Current.Z),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakXType, trend.PeakToPeak.X),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakYType, trend.PeakToPeak.Y),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakZType, trend.PeakToPeak.Z),
                    });
                    // Uses the same Current values published as kurtosis above as the kurtosis
                    // input, so Bearing_x equals PeakToPeak_X_Pump plus min(Kurtosis_X, 3).
                    measurements.AddRange(BuildBearingKPI(trend.PeakToPeak, trend.Current));
                }
                else
                {
                    // Firmware older than 5.3.3 reports a ready bearing byte per axis; it is
                    // clamped rather than derived, e.g. raw values 40, 12, 20 become 35, 12, 20.
                    byte bearingX = Math.Min(trend.Bearing.X, KurtosisMaxValueBelowFW5_3_3);
                    byte bearingY = Math.Min(trend.Bearing.Y, KurtosisMaxValueBelowFW5_3_3);
                    byte bearingZ = Math.Min(trend.Bearing.Z, KurtosisMaxValueBelowFW5_3_3);
                    // The condition is the largest clamped axis, 35 in the example above; since
                    // the bytes can't be negative, the zero floor doesn't change the result here.
                    var bearingCondition = new byte[] { BearingMinValue, bearingX, bearingY, bearingZ }.Max();
                    measurements.AddRange(new List<MeasurementDataField>
                    {
                        MeasurementDataField.Build(TrendKeys.BearingX, bearingX),
                        MeasurementDataField.Build(TrendKeys.BearingY, bearingY),
                        MeasurementDataField.Build(TrendKeys.BearingZ, bearingZ),
                        MeasurementDataField.Build(TrendKeys.BearingCondition, bearingCondition),
                    });
                }
            }

            // Duplicate keys don't occur within one list because each branch emits each key at
            // most once.
            return measurements;
        }

        /// <summary>
        /// Hands the base mapper the response's trend records unchanged, in their original order.
        /// </summary>
        protected override IEnumerable<CoMoPumpTrendData> GetMeasurementPoints(CoMoPumpMeasurementsResponse measurements)
        {
            return measurements.Trends;
        }

        /// <summary>
        /// The record's DateTime is returned as is, with no unit conversion.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(CoMoPumpTrendData trend)
        {
            return trend.DateTime;
        }

        /// <summary>
        /// The version reported with the measurements takes precedence; the asset record's version
        /// is used only when the response's value is null, not when it is an empty string.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, CoMoPumpMeasurementsResponse measurements)
        {
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        /// <summary>
        /// Gets Pump OnOff binary as string e.g. 010010000110000
        /// </summary>
        private string GetMotorOnOffBitmask(int[] timeIndexData)
            => string.Concat(timeIndexData.Select(bit => (bit == 1 ? '1' : '0')));

        /// <summary>
        /// Adds each axis's peak-to-peak value to its kurtosis capped at 3, e.g. peak-to-peak 1.2
        /// with kurtosis 5.0 gives 4.2, and with kurtosis 2.5 gives 3.7. The bearing condition is
        /// the largest of the three sums and zero, so three negative sums yield a condition of 0
        /// while the per-axis fields keep their negative values.
        /// </summary>
        private List<MeasurementDataField> BuildBearingKPI(AxisData peakToPeak, AxisData kurtosis)
        {
            float bearingX = peakToPeak.X + Math.Min(kurtosis.X, KurtosisMaxValue);
            float bearingY = peakToPeak.Y + Math.Min(kurtosis.Y, KurtosisMaxValue);
            float bearingZ = peakToPeak.Z + Math.Min(kurtosis.Z, KurtosisMaxValue);
            // The byte floor is widened to float here, so the array and the resulting condition
            // are float values.
            var bearingCondition = new[] { BearingMinValue, bearingX, bearingY, bearingZ }.Max();

            return new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.BearingX, bearingX),
                MeasurementDataField.Build(TrendKeys.BearingY, bearingY),
                MeasurementDataField.Build(TrendKeys.BearingZ, bearingZ),
                MeasurementDataField.Build(TrendKeys.BearingCondition, bearingCondition)
            };
        }

        /// <summary>
        /// Reduces three axis values to the single OverallAccelerationVelocity field, used in both
        /// the 5.4.1-and-newer branch and the older branches.
        /// </summary>
        private MeasurementDataField BuildOverallVibrationKPI(AxisData vibrationKPI)
        {
            // Takes the largest axis with no zero floor, e.g. 1.1, 2.4, 0.7 gives 2.4, and three
            // negative values give the least negative one.
            float overallValue = Math.Max(vibrationKPI.X, Math.Max(vibrationKPI.Y, vibrationKPI.Z));
            return MeasurementDataField.Build(TrendKeys.OverallAcceleration, overallValue);
        }
    }
}
