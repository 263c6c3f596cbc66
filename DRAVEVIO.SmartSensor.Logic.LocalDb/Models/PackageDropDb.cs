/*
 * Root row of a package drop: asset types and configuration values hang off it as cascaded child
 * tables, while reference lists such as industry types, manufacturers, shaft heights, bearings,
 * sensor types, countries and firmware upgrade compatibility are each serialized into a byte
 * column.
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
    [Table("PackageDropDb")]
    public class PackageDropDb
    {
        /// <summary>
        /// SQLite generates this key, and children store it in their PackageDropId foreign keys.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Recursive SQLiteNet Extensions calls read, insert and delete this list together with the
        /// package drop.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<PackageDropAssetTypeDb> AssetTypes { get; set; }

        [Serialize(typeof(List<IndustryType>))]
        public byte[] IndustryTypes { get; set; }

        [Serialize(typeof(List<Manufacturer>))]
        public byte[] Manufacturers { get; set; }

        [Serialize(typeof(List<ShaftHeight>))]
        public byte[] ShaftHeights { get; set; }

        [Serialize(typeof(List<Bearing>))]
        public byte[] Bearings { get; set; }

        /// <summary>
        /// Matched through ConfigurationValueDb.PackageDropId.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<ConfigurationValueDb> Configurations { get; set; }

        [Serialize(typeof(List<SensorTypeResponse>))]
        public byte[] SensorTypes { get; set; }

        [Serialize(typeof(List<Country>))]
        public byte[] Countries { get; set; }

        [Serialize(typeof(List<PackageDropFirmwareUpgradeResponse>))]
        public byte[] FirmwareUpgradeCompatibility { get; set; }
    }
}
