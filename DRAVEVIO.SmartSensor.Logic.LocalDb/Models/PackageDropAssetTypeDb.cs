/*
 * Stores one asset type of a package drop, with its properties as child rows and its event log
 * subtypes, grouped by event log type, serialized into one byte column.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("PackageDropAssetTypeDb")]
    public class PackageDropAssetTypeDb
    {
        /// <summary>
        /// The caller supplies this key, so an asset type ID can occupy only one row, whichever
        /// package drop it belongs to.
        /// </summary>
        [PrimaryKey]
        public int AssetTypeID { get; set; }

        [ForeignKey(typeof(PackageDropDb))]
        public int PackageDropId { get; set; }

        public string AssetTypeName { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<PackageDropAssetPropertyDb> AssetProperties { get; set; }

        [Serialize(typeof(Dictionary<EventLogType, List<EventLogSubTypeResponse>>))]
        public byte[] EventLogSubTypes { get; set; }
    }
}
