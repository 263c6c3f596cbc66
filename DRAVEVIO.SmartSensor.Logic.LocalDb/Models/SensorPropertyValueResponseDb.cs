/*
 * Stores the key, name, value, data type and visibility flag of one sensor property as a child of
 * SensorDetailsResponseDb.Properties.
 */
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorPropertyValueResponseDb")]
    public class SensorPropertyValueResponseDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Holds the parent's generated Id.
        /// </summary>
        [ForeignKey(typeof(SensorDetailsResponseDb))]
        public int SensorId { get; set; }

        public string PropertyKey { get; set; }

        public string PropertyName { get; set; }

        /// <summary>
        /// Kept as text whatever PropertyDataType says.
        /// </summary>
        public string PropertyValue { get; set; }

        public bool PropertyIsVisible { get; set; }

        public string PropertyDataType { get; set; }
    }
}
