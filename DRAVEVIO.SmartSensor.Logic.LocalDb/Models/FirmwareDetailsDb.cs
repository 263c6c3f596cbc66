/*
 * Describes one firmware per FirmwareID; its measurement types, sensor features and properties
 * live in three child tables that point back through their FirmwareID foreign keys.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareDetailsDb")]
    public class FirmwareDetailsDb
    {
        [PrimaryKey]
        public int FirmwareID { get; set; }

        public string FirmwarePath { get; set; }

        /// <summary>
        /// CascadeOperation.All makes the recursive SQLiteNet Extensions calls read, insert and
        /// delete these children together with the parent.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FirmwareMeasurementTypeDb> MeasurementTypes { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FirmwareSensorFeatureDb> SensorFeatures { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FirmwarePropertyDb> FirmwareProperties { get; set; }

        public string FirmwareVersion { get; set; }

        public SensorType SensorType { get; set; }
    }
}
