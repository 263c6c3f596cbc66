/*
 * Child row of AssetDb holding one asset property, linked to its parent through AssetUniqueId.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table(nameof(AssetPropertyResponseDb))]
    public class AssetPropertyResponseDb
    {
        /// <summary>
        /// The key is generated by SQLite rather than taken from the property data.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(AssetDb))]
        public string AssetUniqueId { get; set; }

        public string AssetPropertyValue { get; set; }

        public string AssetPropertyName { get; set; }

        /// <summary>
        /// Serialized MeasurementUnitGroup, read back using the type named in the attribute.
        /// </summary>
        [Serialize(typeof(MeasurementUnitGroup))]
        public byte[] MeasurementUnitGroup { get; set; }

        public string AssetPropertyType { get; set; }

        public int AssetPropertyPrecision { get; set; }
    }
}
