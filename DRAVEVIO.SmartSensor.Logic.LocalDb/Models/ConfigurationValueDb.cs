/*
 * Stores one serialized configuration value per AppConfigKey and links it to its package drop.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("ConfigurationValueDb")]
    public class ConfigurationValueDb
    {
        /// <summary>
        /// The enum is the key, so only one row per key can exist across all package drops.
        /// </summary>
        [PrimaryKey]
        public AppConfigKey Type { get; set; }
    
        [ForeignKey(typeof(PackageDropDb))]
        public int PackageDropId { get; set; }

        [Serialize(typeof(object))]
        public byte[] Value { get; set; }
    }
}
