/*
 * Adapts ECM drive measurement responses to the shared measurement model by overriding the hooks
 * of MeasurementsMapperBase. The overrides supply the response's record list, each record's
 * timestamp, the asset's firmware version, and a per-record list of named fields.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperEcmDrive : MeasurementsMapperBase<EcmDriveMeasurementsResponse, EcmDriveRecord>
    {
        /// <summary>
        /// Output field names. Several differ from the record property they carry, for example
        /// AmbTemperature is emitted as DriveControlBoardTemperature and MotorOutputSpeed as
        /// EstimatedSpeed, so renaming a value changes the emitted key.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string DriveModuleTemperature = "DriveModuleTemperature";
            internal const string DriveControlBoardTemperature = "DriveControlBoardTemperature";
            internal const string DCBusRippleVoltage = "DCBusRippleVoltage";
            internal const string DIStatusWord = "DIStatusWord";
            internal const string DCBusVoltage = "DCBusVoltage";
            internal const string EstimatedSpeed = "EstimatedSpeed";
            internal const string OutputVoltage = "OutputVoltage";
            internal const string OutputCurrent = "OutputCurrent";
            internal const string MotorTorque = "MotorTorque";
            internal const string MotorPower = "MotorPower";
            internal const string ECMDriveStatus = "ECMDriveStatus";
            internal const string DriveStatusErrorCode = "DriveStatusErrorCode";
        }

        /// <summary>
        /// All configuration is handed to the base mapper; this class keeps no state of its own.
        /// </summary>
        public MeasurementsMapperEcmDrive(IAppParameters appParameters) : base(appParameters) {}

        /// <summary>
        /// Builds the same twelve fields for every record, one per TrendKeys entry and in the same
        /// order. The firmwareVersion argument is not used here.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(EcmDriveRecord trend, string firmwareVersion)
        {
            // DriveStatus is cast to int so the field stores the numeric value rather than the
            // enum itself; the other properties are passed to Build without conversion.
            var measurements = new List<MeasurementDataField> {
                MeasurementDataField.Build(TrendKeys.DriveModuleTemperature, trend.DriveTemperature),
                MeasurementDataField.Build(TrendKeys.DriveControlBoardTemperature, trend.AmbTemperature),
                MeasurementDataField.Build(TrendKeys.DCBusRippleVoltage, trend.DcBusRippleVoltage),
                MeasurementDataField.Build(TrendKeys.DIStatusWord, trend.DigitalInputStatus),
                MeasurementDataField.Build(TrendKeys.DCBusVoltage, trend.DcBusVoltage),
                MeasurementDataField.Build(TrendKeys.EstimatedSpeed, trend.MotorOutputSpeed),
                MeasurementDataField.Build(TrendKeys.OutputVoltage, trend.MotorOutputVoltage),
                MeasurementDataField.Build(TrendKeys.OutputCurrent, trend.MotorOutputCurrent),
                MeasurementDataField.Build(TrendKeys.MotorTorque, trend.MotorOutputTorque),
                MeasurementDataField.Build(TrendKeys.MotorPower, trend.MotorOutputPower),
                MeasurementDataField.Build(TrendKeys.ECMDriveStatus, (int)trend.DriveStatus),
                MeasurementDataField.Build(TrendKeys.DriveStatusErrorCode, trend.DriveStatusErrorCode),
            };

            return measurements;
        }

        protected override IEnumerable<EcmDriveRecord> GetMeasurementPoints(EcmDriveMeasurementsResponse measurements)
        {
            // Returns the response's Records collection as it is, with no filtering or sorting.
            return measurements.Records;
        }

        protected override long GetMeasurementPointTimestampSeconds(EcmDriveRecord trend)
        {
            // The record's Timestamp is returned without any unit conversion.
            return trend.Timestamp;
        }

        protected override string GetFirmwareVersion(AssetSensorResponse asset, EcmDriveMeasurementsResponse measurements)
        {
            // The null-conditional gives a null version when no asset is supplied; the
            // measurements argument is not consulted.
            return asset?.FirmwareVersion;
        }
    }
}
