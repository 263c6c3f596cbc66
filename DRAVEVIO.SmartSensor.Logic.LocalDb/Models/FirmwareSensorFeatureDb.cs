/*
 * Lists the sensor features a firmware offers, one row each under
 * FirmwareDetailsDb.SensorFeatures, with a key, name, data type, order number and enabled and
 * visible flags.
 */
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareSensorFeatureDb")]
    public class FirmwareSensorFeatureDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Joins this row to its parent firmware's SensorFeatures list.
        /// </summary>
        [ForeignKey(typeof(FirmwareDetailsDb))]
        public int FirmwareID { get; set; }

        public string FeatureTypeName { get; set; }

        public string FeatureDataType { get; set; }

        public string FeatureTypeKey { get; set; }

        public int FeatureKeySequenceNo { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }
    }
}
