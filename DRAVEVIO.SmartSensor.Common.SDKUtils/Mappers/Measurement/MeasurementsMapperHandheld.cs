/*
 * Maps a single handheld measurement into one list of 33 float fields through
 * MeasurementsMapperBase. The base is closed over HandHeldMeasurement for both type arguments, so
 * the whole measurement is also its only measurement point. Values are spread over three groups of
 * keys: unsuffixed keys take the M0 properties, keys containing "nde" take M1, and keys containing
 * "de" take M2. Unlike the other mappers, the timestamp is not read from the data but taken from
 * the clock when it is requested, and the field set does not depend on firmware.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperHandheld : MeasurementsMapperBase<HandHeldMeasurement, HandHeldMeasurement>
    {
        /// <summary>
        /// Every key carries the "sshh_" prefix, and most come in pairs distinguished by "de" or
        /// "nde". The mapping method, not the key names, decides which source property fills each
        /// key.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string TemperatureDe = "sshh_de_SkinTemp";
            internal const string TemperatureNde = "sshh_nde_SkinTemp";
            internal const string OverallVibration = "sshh_OverallVibration";
            
            /// <summary>
            /// The velocity keys are filled from the M2 (de) and M1 (nde) properties, not from
            /// properties named after these keys.
            /// </summary>
            internal const string VelocityDeX = "sshh_de_x_vel_rms";
            internal const string VelocityDeY = "sshh_de_y_vel_rms";
            internal const string VelocityDeZ = "sshh_de_z_vel_rms";
            
            internal const string VelocityNdeX = "sshh_nde_x_vel_rms";
            internal const string VelocityNdeY = "sshh_nde_y_vel_rms";
            internal const string VelocityNdeZ = "sshh_nde_z_vel_rms";
            
            internal const string VelocityHorizontalDe = "sshh_de_h_vel_rms";
            internal const string VelocityHorizontalNde = "sshh_nde_h_vel_rms";
            
            internal const string AccelerationDeX = "sshh_de_x_acc_rms";
            internal const string AccelerationDeY = "sshh_de_y_acc_rms";
            internal const string AccelerationDeZ = "sshh_de_z_acc_rms";
            
            internal const string AccelerationNdeX = "sshh_nde_x_acc_rms";
            internal const string AccelerationNdeY = "sshh_nde_y_acc_rms";
            internal const string AccelerationNdeZ = "sshh_nde_z_acc_rms";
            
            internal const string AccelerationHorizontalDe = "sshh_de_h_acc_rms";
            internal const string AccelerationHorizontalNde = "sshh_nde_h_acc_rms";
            
            /// <summary>
            /// Line frequency and running speed have a third, unsuffixed key, which is filled from
            /// the M0 properties.
            /// </summary>
            internal const string MotorSupplyFrequency = "sshh_LineFrequency";
            internal const string MotorSupplyFrequencyDe = "sshh_de_LineFrequency";
            internal const string MotorSupplyFrequencyNde = "sshh_nde_LineFrequency";
            
            internal const string RunningSpeed = "sshh_Speed";
            internal const string RunningSpeedDe = "sshh_de_Speed";
            internal const string RunningSpeedNde = "sshh_nde_Speed";
            
            /// <summary>
            /// Calculation quality values exist only for the de and nde pairs; there is no
            /// unsuffixed quality key for the M0 values.
            /// </summary>
            internal const string MotorSupplyFreqQualityDe = "sshh_de_FreqCalcQuality";
            internal const string MotorSupplyFreqQualityNde = "sshh_nde_FreqCalcQuality";
            
            internal const string RunningSpeedQualityDe = "sshh_de_SpeedCalcQuality";
            internal const string RunningSpeedQualityNde = "sshh_nde_SpeedCalcQuality";
            
            internal const string HighFrequencyRmsDe = "sshh_de_HF_RMS";
            internal const string HighFrequencyRmsNde = "sshh_nde_HF_RMS";
            
            internal const string HighFrequencyCrestFactorDe = "sshh_de_HF_CrestFactor";
            internal const string HighFrequencyCrestFactorNde = "sshh_nde_HF_CrestFactor";
        }

        public MeasurementsMapperHandheld(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// The firmwareVersion parameter is not read, so every call returns the same 33 keys in the
        /// same order. Each list entry pairs an M1 property with an nde key and an M2 property with
        /// a de key. For example, RMSVelocityXM1 goes to "sshh_nde_x_vel_rms" and RMSVelocityXM2 to
        /// "sshh_de_x_vel_rms". The two temperatures are the exception: they come from properties
        /// already named DE and NDE. Swapping an M1 and M2 source would silently move readings
        /// between the de and nde keys.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(HandHeldMeasurement measurementPoint, string firmwareVersion)
        {
            return new List<MeasurementDataField>()
            {
                MeasurementDataField.Build<float>(TrendKeys.TemperatureDe, measurementPoint.TemperatureDE),
                MeasurementDataField.Build<float>(TrendKeys.TemperatureNde, measurementPoint.TemperatureNDE),
                MeasurementDataField.Build<float>(TrendKeys.OverallVibration, measurementPoint.OverallVibration),
                MeasurementDataField.Build<float>(TrendKeys.VelocityNdeX, measurementPoint.RMSVelocityXM1),
                MeasurementDataField.Build<float>(TrendKeys.VelocityNdeY, measurementPoint.RMSVelocityYM1),
                MeasurementDataField.Build<float>(TrendKeys.VelocityNdeZ, measurementPoint.RMSVelocityZM1),
                MeasurementDataField.Build<float>(TrendKeys.VelocityDeX, measurementPoint.RMSVelocityXM2),
                MeasurementDataField.Build<float>(TrendKeys.VelocityDeY, measurementPoint.RMSVelocityYM2),
                MeasurementDataField.Build<float>(TrendKeys.VelocityDeZ, measurementPoint.RMSVelocityZM2),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationNdeX, measurementPoint.RMSAccelerationXM1),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationNdeY, measurementPoint.RMSAccelerationYM1),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationNdeZ, measurementPoint.RMSAccelerationZM1),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationDeX, measurementPoint.RMSAccelerationXM2),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationDeY, measurementPoint.RMSAccelerationYM2),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationDeZ, measurementPoint.RMSAccelerationZM2),
                MeasurementDataField.Build<float>(TrendKeys.MotorSupplyFrequency, measurementPoint.LineFrequencyM0),
                MeasurementDataField.Build<float>(TrendKeys.MotorSupplyFrequencyNde, measurementPoint.LineFrequencyM1),
                MeasurementDataField.Build<float>(TrendKeys.MotorSupplyFrequencyDe, measurementPoint.LineFrequencyM2),
                MeasurementDataField.Build<float>(TrendKeys.RunningSpeed, measurementPoint.RunningSpeedM0),
                MeasurementDataField.Build<float>(TrendKeys.RunningSpeedNde, measurementPoint.RunningSpeedM1),
                MeasurementDataField.Build<float>(TrendKeys.RunningSpeedDe, measurementPoint.RunningSpeedM2),
                MeasurementDataField.Build<float>(TrendKeys.MotorSupplyFreqQualityNde, measurementPoint.LineFreqCalcQualityM1),
                MeasurementDataField.Build<float>(TrendKeys.MotorSupplyFreqQualityDe, measurementPoint.LineFreqCalcQualityM2),
                MeasurementDataField.Build<float>(TrendKeys.RunningSpeedQualityNde, measurementPoint.RunningSpeedCalcQualityM1),
                MeasurementDataField.Build<float>(TrendKeys.RunningSpeedQualityDe, measurementPoint.RunningSpeedCalcQualityM2),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationHorizontalNde, measurementPoint.AccelerationHorizontalM1),
                MeasurementDataField.Build<float>(TrendKeys.AccelerationHorizontalDe, measurementPoint.AccelerationHorizontalM2),
                MeasurementDataField.Build<float>(TrendKeys.VelocityHorizontalNde, measurementPoint.VelocityHorizontalM1),
                MeasurementDataField.Build<float>(TrendKeys.VelocityHorizontalDe, measurementPoint.VelocityHorizontalM2),
                MeasurementDataField.Build<float>(TrendKeys.HighFrequencyRmsNde, measurementPoint.HighFrequencyRmsM1),
                MeasurementDataField.Build<float>(TrendKeys.HighFrequencyRmsDe, measurementPoint.HighFrequencyRmsM2),
                MeasurementDataField.Build<float>(TrendKeys.HighFrequencyCrestFactorNde, measurementPoint.HighFrequencyCrestFactorM1),
                MeasurementDataField.Build<float>(TrendKeys.HighFrequencyCrestFactorDe, measurementPoint.HighFrequencyCrestFactorM2),
            };
        }

        /// <summary>
        /// Wrapping the measurement in a one-element list makes it yield exactly one measurement
        /// point.
        /// </summary>
        protected override IEnumerable<HandHeldMeasurement> GetMeasurementPoints(HandHeldMeasurement measurementData) =>
            new List<HandHeldMeasurement>{measurementData};

        /// <summary>
        /// The timestamp is the current UTC time when this is called, not a time stored in the
        /// measurement. Two calls for the same measurement can therefore return different seconds
        /// values.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(HandHeldMeasurement measurementPoint) => DateUtils.GetUtcEpochSecondsFrom(System.DateTime.UtcNow);

        /// <summary>
        /// Only the asset supplies the firmware version here; a null asset, or one without a
        /// version, gives null. That is harmless to this mapper's own field building, which ignores
        /// the version.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, HandHeldMeasurement measurementData) => asset?.FirmwareVersion;
    }
}
