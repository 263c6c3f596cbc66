/*
 * Turns one CoMo motor trend record into a flat list of named measurement fields, and the firmware
 * version decides which fields are produced and where their values come from. Firmware 5.4.1 or
 * later reads the nested vibration KPI block and returns early. Older firmware reads flat index
 * and axis values from the trend. Within that older path, 5.3.3 or later adds peak-to-peak and
 * per-axis bearing fields, and anything earlier reports only a clamped-kurtosis bearing condition.
 * The other overrides of MeasurementsMapperBase supply the trend list, the firmware version string
 * and each trend's timestamp, while private helpers derive the overall vibration maximum, the
 * bearing sums and the motor on/off bit string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// CoMo Motor Measurements Mapper
    /// </summary>
    public class MeasurementsMapperCoMoMotor : MeasurementsMapperBase<CoMoMotorMeasurementsResponse, CoMoMotorTrendData>
    {
        /// <summary>
        /// Cap applied to each kurtosis axis in BuildBearingKPI before it is added to peak-to-peak;
        /// the int is promoted to float by Math.Min, so a kurtosis of 5.2 contributes 3.0.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Cap used only on firmware below 5.3.3, where the clamped values themselves become the
        /// bearing condition rather than being added to peak-to-peak.
        /// </summary>
        private const float KurtosisMaxValueBelowFW5_3_3 = 35.0f;

        /// <summary>
        /// Floor for every bearing condition value: if all axis values are negative, the condition
        /// is reported as 0.
        /// </summary>
        private const float BearingMinValue = 0.0f;

        /// <summary>
        /// Field names written into MeasurementDataField; these strings are what consumers of the
        /// output see, so renaming a value changes the data contract, not just this code.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string BrokenBarType = "BrokenBar";
            /// <summary>
            /// The Acc_* keys are filled from kpi.RmsVelNB on 5.4.1 or later and from
            /// trend.AccRmsVelocity on older firmware, so the same key carries a different source
            /// per branch.
            /// </summary>
            internal const string AccXType = "Acc_x";
            internal const string AccYType = "Acc_y";
            internal const string AccZType = "Acc_z";
            internal const string SkinTemperatureType = "SkinTemp";
            internal const string EccentricityType = "Eccentricity";
            internal const string OverallVibrationType = "OverallVibration";
            internal const string LineFrequencyType = "LineFrequency";
            internal const string SpeedType = "Speed";
            /// <summary>
            /// The Curr_* keys carry kpi.KurtosisAccelerationNB on 5.4.1 or later and trend.Current
            /// on older firmware.
            /// </summary>
            internal const string CurrentXType = "Curr_x";
            internal const string CurrentYType = "Curr_y";
            internal const string CurrentZType = "Curr_z";
            internal const string ChecksumType = "Checksum";
            internal const string BearingConditionType = "BearingCondition";
            internal const string BearingXType = "Bearing_x_Motor";
            internal const string BearingYType = "Bearing_y_Motor";
            internal const string BearingZType = "Bearing_z_Motor";
            internal const string PeakToPeakXType = "PeakToPeak_X_Motor";
            internal const string PeakToPeakYType = "PeakToPeak_Y_Motor";
            internal const string PeakToPeakZType = "PeakToPeak_Z_Motor";
            internal const string CoolingType = "CoolingCondition";
            internal const string MotorOnOffType = "MotorOnOff";
            internal const string KPIHarmonicsX1Type = "KPIHarmonicsX1";
            internal const string KPIHarmonicsX2Type = "KPIHarmonicsX2";
            internal const string KPIHarmonicsX3Type = "KPIHarmonicsX3";
            internal const string KPIHarmonicsX4Type = "KPIHarmonicsX4";
            internal const string KPIHarmonicsX5Type = "KPIHarmonicsX5";
            internal const string KPIHarmonicsY1Type = "KPIHarmonicsY1";
            internal const string KPIHarmonicsY2Type = "KPIHarmonicsY2";
            internal const string KPIHarmonicsY3Type = "KPIHarmonicsY3";
            internal const string KPIHarmonicsY4Type = "KPIHarmonicsY4";
            internal const string KPIHarmonicsY5Type = "KPIHarmonicsY5";
            internal const string KPIHarmonicsZ1Type = "KPIHarmonicsZ1";
            internal const string KPIHarmonicsZ2Type = "KPIHarmonicsZ2";
            internal const string KPIHarmonicsZ3Type = "KPIHarmonicsZ3";
            internal const string KPIHarmonicsZ4Type = "KPIHarmonicsZ4";
            internal const string KPIHarmonicsZ5Type = "KPIHarmonicsZ5";
            internal const string AmplitudeFsType = "AmplitudeFs";

            internal const string TrendDataQualityType = "TrendDataQuality";
            internal const string MotorSpeedQualityType = "MotorSpeedQuality";
            internal const string MagneticFluxIntermediateKPIType = "MagneticFluxIntermediateKPI";
            internal const string VelocityRMSXType = "VelocityRMS_x";
            internal const string VelocityRMSYType = "VelocityRMS_y";
            internal const string VelocityRMSZType = "VelocityRMS_z";
            internal const string VelocityRMSWBType = "VelocityRMSWB";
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
            internal const string LineFrequencyKpiType = "LineFrequencyKpi";
            internal const string SpeedDomainKpiType = "SpeedDomainKpi";
            internal const string RotorBarPassKpiType = "RotorBarPassKpi";
            internal const string BrokenRotorBarKpiType = "BrokenRotorBarKpi";
            internal const string BearingKpiType = "BearingIntermediateKPI";
            internal const string DynamicEccentricityKpiType = "DomainEccentricityIntermediateKPI";
            internal const string LineQualityType = "LineQuality";
        }

        /// <summary>
        /// Initializes MeasurementsMapperComo object
        /// </summary>
        /// <param name="appParameters"></param>
        public MeasurementsMapperCoMoMotor(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// Maps CoMo measurement trend to SSC measurement request
        /// </summary>
        /// <param name="trend"></param>
        /// <param name="firmwareVersion"></param>
        /// <returns></returns>
        protected override IList<MeasurementDataField> MapMeasurementPoint(CoMoMotorTrendData trend, string firmwareVersion)
        {
            // Fields emitted for every firmware version; CoolingCondition is a fixed string "0",
            // not a measured value.
            var mdf = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.SkinTemperatureType, trend.SkinTemperature),
                MeasurementDataField.Build(TrendKeys.ChecksumType, trend.CrcField),
                MeasurementDataField.Build(TrendKeys.CoolingType, "0")
            };

            // A value of exactly -1 means absent, so the field is left out instead of being sent;
            // for example, LineFrequency -1 adds nothing, while 50.0 adds a LineFrequency field.
            if (IsValidValue(trend.LineFrequency))
                mdf.Add(MeasurementDataField.Build(TrendKeys.LineFrequencyType, trend.LineFrequency));

            if (IsValidValue(trend.Speed))
                mdf.Add(MeasurementDataField.Build(TrendKeys.SpeedType, trend.Speed));

            // A null array omits MotorOnOff entirely, while an empty array still adds it with an
            // empty string.
            if (trend.TimeIndexData != null)
                mdf.Add(MeasurementDataField.Build(TrendKeys.MotorOnOffType, GetMotorOnOffBitmask(trend.TimeIndexData)));



            // Versions are compared through StringUtils.ToVersion, so "5.4.1" and "6.0.0" take
            // this branch while "5.3.3" falls through; because this branch returns early,
            // BrokenBar, Eccentricity and the older bearing logic below are never emitted for it.
            if(StringUtils.ToVersion(firmwareVersion)>= StringUtils.ToVersion("5.4.1")){
                
                // kpi and each of its axis groups are dereferenced without null checks, so on this
                // firmware the trend must carry a fully populated VibrationKpi.
                var kpi = trend.VibrationKpi;

                // VelocityRMS_* are filled from RmsAccelerationNB and Acc_* from RmsVelNB as
                // written here; OverallVibration is the largest RmsVelNB axis, the same source as
                // the Acc_* fields.
                mdf.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.TrendDataQualityType,trend.DataHealth),
                    MeasurementDataField.Build(TrendKeys.LineQualityType, trend.LineQuality),
                    MeasurementDataField.Build(TrendKeys.MotorSpeedQualityType, trend.SpeedQuality),
                    MeasurementDataField.Build(TrendKeys.MagneticFluxIntermediateKPIType, trend.MagneticFluxKpi),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSXType,kpi.RmsAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSYType,kpi.RmsAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSZType,kpi.RmsAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSWBType,kpi.RmsVelWB),
                    MeasurementDataField.Build(TrendKeys.AccXType,kpi.RmsVelNB.X),
                    MeasurementDataField.Build(TrendKeys.AccYType,kpi.RmsVelNB.Y),
                    MeasurementDataField.Build(TrendKeys.AccZType,kpi.RmsVelNB.Z),
                    BuildOverallVibrationKPI(kpi.RmsVelNB),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationHFType, kpi.RmsAccelerationHF),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationWBType, kpi.RmsAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBXType, kpi.RmsDisplacementNB.X),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBYType, kpi.RmsDisplacementNB.Y),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBZType, kpi.RmsDisplacementNB.Z),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementWBType, kpi.RmsDisplacementWB),
                    MeasurementDataField.Build(TrendKeys.CurrentXType, kpi.KurtosisAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.CurrentYType, kpi.KurtosisAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.CurrentZType, kpi.KurtosisAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.KurtosisAccelerationWBType, kpi.KurtosisAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakXType, kpi.P2PAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakYType, kpi.P2PAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakZType, kpi.P2PAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakAccelerationWBType, kpi.P2PAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.CrestFactorXType, kpi.CrestFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.CrestFactorYType, kpi.CrestFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.CrestFactorZType, kpi.CrestFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.CrestFactorAccelerationWBType, kpi.CrestFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.FormFactorXType, kpi.FormFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.FormFactorYType, kpi.FormFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.FormFactorZType, kpi.FormFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.FormFactorAccelerationWBType, kpi.FormFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.SkewnessXType, kpi.SkewenessAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.SkewnessYType, kpi.SkewenessAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.SkewnessZType, kpi.SkewenessAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.SkewnessFactorAccelerationWBTypeType, kpi.SkewenessAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI1Type, kpi.EarlySpdKpi1),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI2Type, kpi.EarlySpdKpi2),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI3Type, kpi.EarlySpdKpi3),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis1Type, kpi.TimeDomainAnalysis1),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis2Type, kpi.TimeDomainAnalysis2),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis3Type, kpi.TimeDomainAnalysis3),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationAplitudeNBType, kpi.VectorSumof3VibrationAplitudeNB),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationDirectionNBType, kpi.VectorSumof3VibrationDirectionNB),
                    MeasurementDataField.Build(TrendKeys.SpeedDomainKpiType, kpi.SpeedDomainKpi),
                    MeasurementDataField.Build(TrendKeys.LineFrequencyKpiType, kpi.LineFrequencyKpi),
                    MeasurementDataField.Build(TrendKeys.RotorBarPassKpiType, kpi.RotorBarPassKpi),
                    MeasurementDataField.Build(TrendKeys.BrokenRotorBarKpiType, kpi.BrokenRotorBarKpi),
                    MeasurementDataField.Build(TrendKeys.BearingKpiType, kpi.BearingKpi),
                    MeasurementDataField.Build(TrendKeys.DynamicEccentricityKpiType, kpi.DynamicEccentricityKpi),
                });

                // Bearing fields are derived from narrow-band peak-to-peak plus capped narrow-band
                // kurtosis and appended after the main list, adding Bearing_x/y/z_Motor and
                // BearingCondition.
                mdf.AddRange(BuildBearingKPI(kpi.P2PAccelerationNB,kpi.KurtosisAccelerationNB));


                // Returning here keeps the pre-5.4.1 fields from being appended a second time with
                // different sources.
                return mdf;
            }
            // Pre-5.4.1 path: index values and axis data come straight from the flat trend
            // properties, and the Curr_* fields here are the trend.Current axes.
            mdf.AddRange(new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.BrokenBarType, trend.BrokenRotorIndex),
                MeasurementDataField.Build(TrendKeys.EccentricityType, trend.EccentricityIndex),
                MeasurementDataField.Build(TrendKeys.AccXType, trend.AccRmsVelocity.X),
                MeasurementDataField.Build(TrendKeys.AccYType, trend.AccRmsVelocity.Y),
                MeasurementDataField.Build(TrendKeys.AccZType, trend.AccRmsVelocity.Z),
                BuildOverallVibrationKPI(trend.AccRmsVelocity),
                MeasurementDataField.Build(TrendKeys.CurrentXType, trend.Current.X),
                MeasurementDataField.Build(TrendKeys.CurrentYType, trend.Current.Y),
                MeasurementDataField.Build(TrendKeys.CurrentZType, trend.Current.Z),
            });

            // Covers 5.3.3 up to but not including 5.4.1, because newer versions have already
            // returned.
            if (StringUtils.ToVersion(firmwareVersion)>= StringUtils.ToVersion("5.3.3"))
            {
                mdf.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.PeakToPeakXType, trend.PeakToPeak.X),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakYType, trend.PeakToPeak.Y),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakZType, trend.PeakToPeak.Z)
                });

                // trend.Current is passed as the kurtosis argument, so each Current axis is capped
                // at 3 before being added to the matching peak-to-peak axis.
                mdf.AddRange(BuildBearingKPI(trend.PeakToPeak,trend.Current));
            }
            else
            {
                // Below 5.3.3 there is no peak-to-peak, so the bearing condition is the largest
                // Current axis, each capped at 35 and floored at 0; for example, Current (40, 12,
                // -2) becomes (35, 12, -2) and gives a maximum of 35. No per-axis bearing fields
                // are produced here.
                var kurtosisX = Math.Min(trend.Current.X, KurtosisMaxValueBelowFW5_3_3);
                var kurtosisY = Math.Min(trend.Current.Y, KurtosisMaxValueBelowFW5_3_3);
                var kurtosisZ = Math.Min(trend.Current.Z, KurtosisMaxValueBelowFW5_3_3);
                var maxBearing = new[] {BearingMinValue, kurtosisX, kurtosisY, kurtosisZ}.Max();
                mdf.Add(MeasurementDataField.Build(TrendKeys.BearingConditionType, maxBearing));
            }

            return mdf;
        }

        /// <summary>
        /// Gets measurement points based on response data from CoMo
        /// </summary>
        /// <param name="measurements"></param>
        /// <returns></returns>
        protected override IEnumerable<CoMoMotorTrendData> GetMeasurementPoints(CoMoMotorMeasurementsResponse measurements)
        {
            // The null-conditional returns null for a null response instead of throwing, and it
            // passes a null Trends list through unchanged.
            return measurements?.Trends;
        }

        /// <summary>
        /// Gets timestamp from CoMo measurement point
        /// </summary>
        /// <param name="trend"></param>
        /// <returns>Timestamp in seconds</returns>
        protected override long GetMeasurementPointTimestampSeconds(CoMoMotorTrendData trend)
        {
            // DateTime is returned as is, with no unit conversion, so it must already be in
            // seconds, as the method contract states.
            return trend.DateTime;
        }

        /// <summary>
        /// Gets firmware version based on CoMo measurements
        /// </summary>
        /// <param name="asset"></param>
        /// <param name="measurements"></param>
        /// <returns></returns>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, CoMoMotorMeasurementsResponse measurements)
        {
            // The version reported with the measurements takes precedence, and the asset's version
            // is used only when that one is null; measurements is dereferenced directly here, so
            // it must not be null.
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        /// <summary>
        /// Exact float comparison against the -1 sentinel; any other negative number, such as -0.5,
        /// counts as valid and is emitted.
        /// </summary>
        private bool IsValidValue(float value)
        {
            return value != -1f;
        }

        /// <summary>
        /// Each element becomes one character in its original order, '1' for 1 and '0' for anything
        /// else; for example, [1, 0, 2, 1] gives "1001".
        /// </summary>
        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            return string.Concat(timeIndexData.Select(bit => bit == 1 ? '1' : '0'));
        }

        /// <summary>
        /// Each axis value is peak-to-peak plus kurtosis capped at 3, and the condition is the
        /// largest axis value floored at 0. For example, peak-to-peak (0.4, 1.2, 0.8) with kurtosis
        /// (5, 2.5, 3.1) gives (3.4, 3.7, 3.8) and a condition of 3.8. Per-axis values are not
        /// floored, only the condition, and the four fields are returned in X, Y, Z, condition
        /// order.
        /// </summary>
        private List<MeasurementDataField> BuildBearingKPI(DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.AxisData peakToPeak, DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.AxisData kurtosis){
          
          var bKpiX = peakToPeak.X + Math.Min(kurtosis.X, KurtosisMaxValue);
          var bKpiY = peakToPeak.Y + Math.Min(kurtosis.Y, KurtosisMaxValue);
          var bKpiZ = peakToPeak.Z + Math.Min(kurtosis.Z, KurtosisMaxValue);

          var bearingCondition = Math.Max(BearingMinValue, 
                                            Math.Max( bKpiX, 
                                            Math.Max( bKpiY, bKpiZ))) ;

          return  new List<MeasurementDataField>{
            MeasurementDataField.Build(TrendKeys.BearingXType, bKpiX),
            MeasurementDataField.Build(TrendKeys.BearingYType, bKpiY),
            MeasurementDataField.Build(TrendKeys.BearingZType, bKpiZ),
            MeasurementDataField.Build(TrendKeys.BearingConditionType, bearingCondition)
          };
        }
        /// <summary>
        /// Overall vibration is the largest of the three axes with no floor or cap; for example,
        /// (1.1, 2.4, 0.7) gives 2.4. Both firmware paths use this, each with its own velocity
        /// source.
        /// </summary>
        private MeasurementDataField BuildOverallVibrationKPI(DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.AxisData vibrationKPI){
          var overallVibration = Math.Max(vibrationKPI.X, Math.Max(vibrationKPI.Y, vibrationKPI.Z));
          return MeasurementDataField.Build(TrendKeys.OverallVibrationType, overallVibration);
        }
    }
}
