/*
 * Keeps one measurement value of an asset per row, tied to the asset through AssetUniqueId, with
 * the measurement type's code, name, unit group, precision, calibration and quality flag stored
 * beside the value.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetMeasurementResponseDb")]
    public class AssetMeasurementResponseDb
    {
        /// <summary>
        /// SQLite generates this key on insert, and sqlite-net writes it back into the object.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Foreign key that SQLiteNet Extensions uses to relate this row to an AssetDb row.
        /// </summary>
        [ForeignKey(typeof(AssetDb))]
        public string AssetUniqueId { get; set; }

        public string UniqueID { get; set; }

        /// <summary>
        /// Byte column that the Serialize attribute pairs with the HealthStatus type, not a plain
        /// SQLite value.
        /// </summary>
        [Serialize(typeof(HealthStatus))]
        public byte[] HealthStatus { get; set; }

        public bool IsCumulative { get; set; }

        public bool IsEditable { get; set; }

        public bool IsVisible { get; set; }

        public bool IsHealthParameter { get; set; }

        public string MeasurementTypeCode { get; set; }

        public int MeasurementTypeID { get; set; }

        public string MeasurementTypeName { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public int? MeasurementTypeUnitGroupID { get; set; }

        public string MeasurementTypeUnitGroupName { get; set; }

        public int MeasurementTypeSequenceNo { get; set; }

        public string MeasurementValue { get; set; }

        public bool IsCalibrationEnabled { get; set; }

        public double? MeasurementCalibration { get; set; }

        public QualityIndex QualityFlag { get; set; }

        public DateTime? TimeStamp { get; set; }
    }
}
