/*
 * Stores one measurement type that a firmware supports as a child row of FirmwareDetailsDb, with
 * flags for visibility, editing, health, calibration and validation, and with its unit group and
 * configuration profiles serialized into byte columns.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareMeasurementTypeDb")]
    public class FirmwareMeasurementTypeDb
    {
        /// <summary>
        /// SQLite generates this key, while the measurement type's own ID lives in
        /// MeasurementTypeID, so one type can appear under several firmwares.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// This value must equal the parent's FirmwareID for the parent's MeasurementTypes list to
        /// include this row.
        /// </summary>
        [ForeignKey(typeof(FirmwareDetailsDb))]
        public int FirmwareID { get; set; }

        public int MeasurementTypeID { get; set; }

        public string MeasurementTypeCode { get; set; }

        public string MeasurementTypeName { get; set; }

        [Serialize(typeof(MeasurementUnitGroup))]
        public byte[] MeasurementUnitGroup { get; set; }

        public string MeasurementTypeDataType { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public bool IsEditable { get; set; }

        public bool IsVisible { get; set; }

        public bool IsHealthParameter { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsCumulative { get; set; }

        public int MeasurementTypeSequenceNo { get; set; }

        [Serialize(typeof(List<ConfigurationProfile>))]
        public byte[] ConfigurationProfiles { get; set; }

        /// <summary>
        /// sqlite-net stores this enum as its integer value.
        /// </summary>
        public AssetTypeId AssetTypeID { get; set; }

        public string AssetTypeName { get; set; }

        public string AssetTypeDescription { get; set; }

        public bool IsCalibrationEnabled { get; set; }

        public bool EnableDataValidation { get; set; }
    }
}
