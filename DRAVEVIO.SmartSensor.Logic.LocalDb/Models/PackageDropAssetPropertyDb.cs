/*
 * Describes one property that an asset type asks for: its name, description, order, data and
 * control types, whether it is mandatory or enabled, its precision, a validation expression with a
 * description, and serialized lists of allowed and suggested values, groups and its unit group.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("PackageDropAssetPropertyDb")]
    public class PackageDropAssetPropertyDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Foreign key to PackageDropAssetTypeDb, whose key is also named AssetTypeID; many
        /// properties can share one value here because Id is the key.
        /// </summary>
        [ForeignKey(typeof(PackageDropAssetTypeDb))]
        public int AssetTypeID { get; set; }

        public string AssetPropertyDescription { get; set; }

        public int AssetPropertySequenceNr { get; set; }

        public bool IsMandatory { get; set; }

        public string AssetPropertyDataType { get; set; }

        public string AssetPropertyControlType { get; set; }

        public bool IsEnabled { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        [Serialize(typeof(List<AssetPropertyIdentifierValue>))]
        public byte[] AvailableValues { get; set; }

        public string AssetPropertyType { get; set; }

        public string AssetPropertyName { get; set; }

        [Serialize(typeof(MeasurementUnitGroup))]
        public byte[] MeasurementUnitGroup { get; set; }

        [Serialize(typeof(List<AssetPropertySuggestedValue>))]
        public byte[] SuggestedValues { get; set; }

        public int AssetPropertyPrecision { get; set; }

        [Serialize(typeof(List<string>))]
        public byte[] AssetPropertyGroups { get; set; }

        /// <summary>
        /// Held as a string; nothing in this class checks values against it.
        /// </summary>
        public string ValidationExpression { get; set; }

        public string ValidationDescription { get; set; }
    }
}
