/*
 * Holds one feature value of a sensor, with its key, name, type, time, order and visibility, as a
 * child of either sensor details or a sensor feature.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorFeatureValueRequestDb")]
    public class SensorFeatureValueRequestDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(SensorDetailsResponseDb))]
        public int SensorId { get; set; }

        /// <summary>
        /// String key matching SensorFeatureDb.SensorIdentifier; each parent's Features list reads
        /// only the foreign key typed to that parent.
        /// </summary>
        [ForeignKey(typeof(SensorFeatureDb))]
        public string SensorFeatureId { get; set; }

        public string FeatureKey { get; set; }

        public string FeatureName { get; set; }

        public string FeatureValue { get; set; }

        public string FeatureValueType { get; set; }

        public DateTime TimeStamp { get; set; }

        public int FeatureKeySequenceNo { get; set; }

        public bool IsVisible { get; set; }

        public bool? EditAllowedByCurrentSubscription { get; set; }
    }
}
