/*
 * Maps a motor smart sensor's trend response into generic measurement fields, one field list per
 * trend. The base class drives the flow, and this class supplies the trend list, each trend's
 * timestamp, the firmware version (response first, asset as fallback) and the field mapping. The
 * field set grows with the data and the firmware: a fixed core, optional line frequency and speed,
 * extended KPI harmonics when flagged, and further fields gated at firmware 9.3, 9.0 and 8.6.
 * Bearing condition is derived per axis, and the formula itself changes at firmware 9.3.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;
using System.Collections.Generic;
using System.Linq;
using static DRAVEVIO.SmartSensor.Common.DataModels.Requests.MeasurementDataField;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperSmartSensor : MeasurementsMapperBase<SmartSensorMeasurementsResponse, SmartSensorTrend>
    {
        /// <summary>
        /// Cap applied to each axis's CurrentX/Y/Z value before it is added to peak-to-peak in the
        /// formula for firmware 9.3 and later.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Cap on each axis's current value, which on its own forms the bearing figure for firmware
        /// before 9.3.
        /// </summary>
        private const float KurtosisMaxValueBelowFW9_3 = 35;
        /// <summary>
        /// Floor included in every bearing maximum, so BearingCondition is never below zero even
        /// when all axis values are negative.
        /// </summary>
        private const float BearingMinValue = 0;

        public MeasurementsMapperSmartSensor(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(SmartSensorTrend trend, string firmwareVersion)
        {
            // Core fields are added for every trend, in this order. OverallVibration is the
            // largest of the three accelerations (for example 0.2, 0.5 and 0.3 give 0.5), and
            // CoolingCondition is always the string "0".
            var measurementDataFields = new List<MeasurementDataField>
            {
                Build(TrendKeys.BrokenBarType, trend.BrokenRotor),
                Build(TrendKeys.OverloadType, trend.Overload),
                Build(TrendKeys.HealthType, trend.Health),
                Build(TrendKeys.SlipType, trend.OperatingSlip),
                Build(TrendKeys.AccXType, trend.AccelerationX),
                Build(TrendKeys.AccYType, trend.AccelerationY),
                Build(TrendKeys.AccZType, trend.AccelerationZ),
                Build(TrendKeys.SkinTemperatureType, trend.SkinTemperature),
                Build(TrendKeys.PowerType, trend.InputPower),
                Build(TrendKeys.EccentricityType, trend.Eccentricity),
                Build(TrendKeys.OverallVibrationType, Math.Max(trend.AccelerationX, Math.Max(trend.AccelerationY, trend.AccelerationZ))),
                Build(TrendKeys.CurrentXType, trend.CurrentX),
                Build(TrendKeys.CurrentYType, trend.CurrentY),
                Build(TrendKeys.CurrentZType, trend.CurrentZ),
                Build(TrendKeys.ChecksumType, trend.Crc),
                Build(TrendKeys.CoolingType, "0")
            };

            // LineFrequency and Speed are left out entirely when the sensor reports exactly -1
            // (see IsValidValue), rather than being sent as -1.
            if (IsValidValue(trend.LineFrequency))
                measurementDataFields.Add(Build(TrendKeys.LineFrequencyType, trend.LineFrequency));

            if (IsValidValue(trend.RunningSpeed))
                measurementDataFields.Add(Build(TrendKeys.SpeedType, trend.RunningSpeed));

            // Adds 16 fields, five harmonics per axis plus AmplitudeFs, and only when the trend
            // flags them as present.
            if (trend.HasExtendedKPI)
            {
                measurementDataFields.AddRange(new List<MeasurementDataField>
                {
                    Build(TrendKeys.KPIHarmonicsX1Type, trend.KPIHarmonicsX1),
                    Build(TrendKeys.KPIHarmonicsX2Type, trend.KPIHarmonicsX2),
                    Build(TrendKeys.KPIHarmonicsX3Type, trend.KPIHarmonicsX3),
                    Build(TrendKeys.KPIHarmonicsX4Type, trend.KPIHarmonicsX4),
                    Build(TrendKeys.KPIHarmonicsX5Type, trend.KPIHarmonicsX5),
                    Build(TrendKeys.KPIHarmonicsY1Type, trend.KPIHarmonicsY1),
                    Build(TrendKeys.KPIHarmonicsY2Type, trend.KPIHarmonicsY2),
                    Build(TrendKeys.KPIHarmonicsY3Type, trend.KPIHarmonicsY3),
                    Build(TrendKeys.KPIHarmonicsY4Type, trend.KPIHarmonicsY4),
                    Build(TrendKeys.KPIHarmonicsY5Type, trend.KPIHarmonicsY5),
                    Build(TrendKeys.KPIHarmonicsZ1Type, trend.KPIHarmonicsZ1),
                    Build(TrendKeys.KPIHarmonicsZ2Type, trend.KPIHarmonicsZ2),
                    Build(TrendKeys.KPIHarmonicsZ3Type, trend.KPIHarmonicsZ3),
                    Build(TrendKeys.KPIHarmonicsZ4Type, trend.KPIHarmonicsZ4),
                    Build(TrendKeys.KPIHarmonicsZ5Type, trend.KPIHarmonicsZ5),
                    Build(TrendKeys.AmplitudeFsType, trend.AmplitudeFs),
                });
            }

            // The version gates below are independent of each other. A 9.3 sensor gets this block,
            // the 9.0 speed fields and, if it has time index data, the 8.6 on/off field.
            if (firmwareVersion.ToVersion() >= "9.3".ToVersion())
            {
                // Each axis value is peak-to-peak plus the axis current capped at 3. For example,
                // Peak2PeakX 1.2 with CurrentX 5 gives 1.2 + 3 = 4.2, while CurrentX 2 gives 3.2.
                var bearingCondX = trend.Peak2PeakX + Math.Min(trend.CurrentX, KurtosisMaxValue);
                var bearingCondY = trend.Peak2PeakY + Math.Min(trend.CurrentY, KurtosisMaxValue);
                var bearingCondZ = trend.Peak2PeakZ + Math.Min(trend.CurrentZ, KurtosisMaxValue);
                // The overall condition is the largest of the three axis values, floored at
                // BearingMinValue.
                var bearingCond = new float[] { BearingMinValue, bearingCondX, bearingCondY, bearingCondZ }.Max();
                // Only this firmware range also sends the per-axis bearing and peak-to-peak
                // values, together with the brown-out and voltage fields.
                measurementDataFields.AddRange(new List<MeasurementDataField>
                {
                    Build(TrendKeys.Peak2PeakXType, trend.Peak2PeakX),
                    Build(TrendKeys.Peak2PeakYType, trend.Peak2PeakY),
                    Build(TrendKeys.Peak2PeakZType, trend.Peak2PeakZ),
                    Build(TrendKeys.BearingXMotor, bearingCondX),
                    Build(TrendKeys.BearingYMotor, bearingCondY),
                    Build(TrendKeys.BearingZMotor, bearingCondZ),
                    Build(TrendKeys.BearingType, bearingCond),
                    Build(TrendKeys.BrownOutCounterType, trend.BrownOutCounter),
                    Build(TrendKeys.FullStateVoltageType, trend.FullStateVoltage),
                    Build(TrendKeys.ZeroStateVoltageType, trend.ZeroStateVoltage)
                });
            }
            else
            {
                // This branch has no peak-to-peak input, so each axis value is the current capped
                // at 35 (CurrentX 40 gives 35), and only the overall BearingCondition is emitted.
                var bearingCondX = Math.Min(trend.CurrentX, KurtosisMaxValueBelowFW9_3);
                var bearingCondY = Math.Min(trend.CurrentY, KurtosisMaxValueBelowFW9_3);
                var bearingCondZ = Math.Min(trend.CurrentZ, KurtosisMaxValueBelowFW9_3);
                var bearingCond = new float[] { BearingMinValue, bearingCondX, bearingCondY, bearingCondZ }.Max();
                measurementDataFields.Add(Build(TrendKeys.BearingType, bearingCond));
            }

            // Speed direction, closeness and quality fields are added for firmware 9.0 and later,
            // on top of whichever bearing branch ran above.
            if (firmwareVersion.ToVersion() >= "9.0".ToVersion())
            {
                measurementDataFields.AddRange(new List<MeasurementDataField>
                {
                    Build(TrendKeys.SpeedDirection, trend.SpeedDirection),
                    Build(TrendKeys.SpeedCloseness, trend.SpeedCloseness),
                    Build(TrendKeys.SpeedQuality, trend.SpeedQuality),
                });
            }

            // MotorOnOff needs both a time index array and firmware 8.6 or later; a null array
            // skips the field even on newer firmware.
            if (trend.TimeIndexData != null && firmwareVersion.ToVersion() >= "8.6".ToVersion())
                measurementDataFields.Add(Build(TrendKeys.MotorOnOff, GetMotorOnOffBitmask(trend.TimeIndexData)));

            return measurementDataFields;
        }

        protected override IEnumerable<SmartSensorTrend> GetMeasurementPoints(SmartSensorMeasurementsResponse measurements)
        {
            // Trends is returned as is; a null or empty list makes Map return null before any
            // record is built.
            return measurements.Trends;
        }

        protected override long GetMeasurementPointTimestampSeconds(SmartSensorTrend trend)
        {
            // This value feeds both each trend entry's UID and its MeasurementCreatedOn.
            return trend.TimestampSeconds;
        }

        protected override string GetFirmwareVersion(Common.DataModels.Responses.AssetSensorResponse asset, SmartSensorMeasurementsResponse measurements)
        {
            // The firmware version carried by the response wins, and the asset's stored version is
            // used only when the response has none. The asset is non-null here because Map returns
            // early on a null asset.
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            // Renders the array as a string of '1' and '0' characters in the same order, where
            // only an exact 1 becomes '1'. For example, [1, 0, 2, 1] gives "1001", and an empty
            // array gives "".
            return new string(timeIndexData.Select(bit => (bit == 1 ? '1' : '0')).ToArray());
        }

        private bool IsValidValue(float value)
        {
            // -1 is the marker for a value that was not measured; every other value, including 0
            // and NaN, counts as valid.
            return value != (float)-1;
        }

        /// <summary>
        /// Key strings kept apart from TrendKeys; MapMeasurementPoint emits none of them.
        /// </summary>
        internal static class CumulativeKeys
        {
            internal const string OperatingTimeType = "Operating";
            internal const string NumberOfStartsType = "NumberOfStarts";
            internal const string TotalEnergyConsumptionType = "TotalEnergyConsumption";
            internal const string StartTimeType = "Start_Time";
            internal const string MotorStatusType = "Motor_Status";
            internal const string PreviousMotorStatusType = "Prev_motor_status";
        }

        /// <summary>
        /// Field keys passed to Build. The string values are what goes out with each field, so
        /// changing one changes the emitted key and not just the C# name.
        /// </summary>
        public static class TrendKeys
        {
            public const string BrokenBarType = "BrokenBar";
            public const string OverloadType = "Overload";
            public const string HealthType = "Health";
            public const string SlipType = "Slip";
            public const string AccXType = "Acc_x";
            public const string AccYType = "Acc_y";
            public const string AccZType = "Acc_z";
            public const string BearingXMotor = "Bearing_x_Motor";
            public const string BearingYMotor = "Bearing_y_Motor";
            public const string BearingZMotor = "Bearing_z_Motor";
            public const string SkinTemperatureType = "SkinTemp";
            public const string PowerType = "Power";
            public const string EccentricityType = "Eccentricity";
            public const string OverallVibrationType = "OverallVibration";
            public const string LineFrequencyType = "LineFrequency";
            public const string SpeedType = "Speed";
            public const string SpeedDirection = "RefDirection";
            public const string SpeedCloseness = "RMSSpeedCloseness";
            public const string SpeedQuality = "RMSSpeedQuality";
            public const string CurrentXType = "Curr_x";
            public const string CurrentYType = "Curr_y";
            public const string CurrentZType = "Curr_z";
            public const string Peak2PeakXType = "PeakToPeak_X_Motor";
            public const string Peak2PeakYType = "PeakToPeak_Y_Motor";
            public const string Peak2PeakZType = "PeakToPeak_Z_Motor";
            public const string ChecksumType = "Checksum";
            public const string BearingType = "BearingCondition";
            public const string CoolingType = "CoolingCondition";
            public const string KPIHarmonicsX1Type = "KPIHarmonicsX1";
            public const string KPIHarmonicsX2Type = "KPIHarmonicsX2";
            public const string KPIHarmonicsX3Type = "KPIHarmonicsX3";
            public const string KPIHarmonicsX4Type = "KPIHarmonicsX4";
            public const string KPIHarmonicsX5Type = "KPIHarmonicsX5";
            public const string KPIHarmonicsY1Type = "KPIHarmonicsY1";
            public const string KPIHarmonicsY2Type = "KPIHarmonicsY2";
            public const string KPIHarmonicsY3Type = "KPIHarmonicsY3";
            public const string KPIHarmonicsY4Type = "KPIHarmonicsY4";
            public const string KPIHarmonicsY5Type = "KPIHarmonicsY5";
            public const string KPIHarmonicsZ1Type = "KPIHarmonicsZ1";
            public const string KPIHarmonicsZ2Type = "KPIHarmonicsZ2";
            public const string KPIHarmonicsZ3Type = "KPIHarmonicsZ3";
            public const string KPIHarmonicsZ4Type = "KPIHarmonicsZ4";
            public const string KPIHarmonicsZ5Type = "KPIHarmonicsZ5";
            public const string AmplitudeFsType = "AmplitudeFs";
            public const string BrownOutCounterType = "BrownOutCounter_Motor";
            public const string FullStateVoltageType = "FullStateVoltage_Motor";
            public const string ZeroStateVoltageType = "ZeroStateVoltage_Motor";
            public const string MotorOnOff = "MotorOnOff";
        }
    }
}
