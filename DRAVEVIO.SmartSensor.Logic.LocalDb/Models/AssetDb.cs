/*
 * SQLite row for one asset. Scalar and enum properties map straight to columns, with sqlite-net
 * storing enums as integers. Response objects and lists are held in byte[] columns tagged with
 * Serialize and the type they contain. Property, measurement and sensor-detail rows live in their
 * own tables, linked through SQLiteNetExtensions relationships with CascadeOperation.All. The
 * WithChildren calls in SqlCascadeRepository therefore write, read and delete them together with
 * the asset.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table(nameof(AssetDb))]
    public class AssetDb
    {
        /// <summary>
        /// The string UniqueID is the key used for InsertOrReplace and by child rows, such as
        /// AssetPropertyResponseDb.AssetUniqueId.
        /// </summary>
        [PrimaryKey]
        public string UniqueID { get; set; }

        public int AssetID { get; set; }

        public string DeviceID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public int PlantID { get; set; }

        public string PlantUniqueID { get; set; }

        public string PlantName { get; set; }

        public int? AssetGroupID { get; set; }

        public AssetTypeId AssetType { get; set; }

        public SensorType SensorType { get; set; }

        public string AssetTypeName { get; set; }

        public bool IsGroup { get; set; }

        public bool IsFavorite { get; set; }

        /// <summary>
        /// The column holds a serialized FirmwareUpdateResponse; the attribute records the type the
        /// bytes must be read back as.
        /// </summary>
        [Serialize(typeof(FirmwareUpdateResponse))]
        public byte[] FirmwareUpdate { get; set; }

        [Serialize(typeof(List<AssetPictureResponse>))]
        public byte[] AssetPictures { get; set; }

        public SensorRange SensorRange { get; set; }

        public BatteryLevel BatteryLevel { get; set; }

        public AssetHealthStatus HealthStatus { get; set; }

        public string AssetInfo { get; set; }

        [Serialize(typeof(List<string>))]
        public byte[] Labels { get; set; }

        /// <summary>
        /// Stored as ticks because the connection is opened with storeDateTimeAsTicks set to true.
        /// </summary>
        public DateTime LastSyncTimeStamp { get; set; }

        public DateTime LastMeasurementTimeStamp { get; set; }

        /// <summary>
        /// Filled through AssetPropertyResponseDb.AssetUniqueId, whose ForeignKey points at this
        /// class.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<AssetPropertyResponseDb> AssetProperties { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<AssetMeasurementResponseDb> Measurements { get; set; }

        public string FirmwareVersion { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        /// <summary>
        /// A single related sensor-details row, cascaded like the lists above.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public SensorDetailsResponseDb Sensor { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime LastUpdatedOn { get; set; }

        public int OrganizationID { get; set; }

        public bool IsDeleted { get; set; }

        public string AuthenticationID { get; set; }

        [Serialize(typeof(List<ConfigurationProfile>))]
        public byte[] ConfigurationProfiles { get; set; }

        public int? AssetResponsibleID { get; set; }

        public string AssetResponsibleName { get; set; }

        [Serialize(typeof(List<ConditionIndex>))]
        public byte[] Condition { get; set; }

        public bool IsMonitored { get; set; }
    }
}
