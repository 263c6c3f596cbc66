/*
 * Groups feature values by sensor, keyed by SensorIdentifier, with the values as
 * SensorFeatureValueRequestDb children matched on SensorFeatureId.
 */
using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorFeatureDb")]
    public class SensorFeatureDb
    {
        /// <summary>
        /// A plain column, not the key.
        /// </summary>
        public string UniqueId { get; set; }

        [PrimaryKey]
        public string SensorIdentifier { get; set; }

        public int SensorTypeId { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SensorFeatureValueRequestDb> Features { get; set; }
    }
}
