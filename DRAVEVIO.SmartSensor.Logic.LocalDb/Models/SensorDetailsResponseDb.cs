/*
 * Keeps the details of a sensor attached to an asset: its identifier, commissioning date and
 * firmware version, its hardware revision and subscription as serialized columns, and its features
 * and properties as cascaded child rows.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorDetailsResponseDb")]
    public class SensorDetailsResponseDb
    {
        /// <summary>
        /// Generated int key; child rows refer to it through their SensorId columns.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(AssetDb))]
        public string AssetUniqueId { get; set; }

        public string SensorIdentifier { get; set; }

        public DateTime? CommissioningDate { get; set; }

        /// <summary>
        /// Shares SensorFeatureValueRequestDb rows with SensorFeatureDb.Features; this list picks
        /// its rows by SensorId.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SensorFeatureValueRequestDb> Features { get; set; }

        public string FirmwareVersion { get; set; }

        [Serialize(typeof(HardwareRevisionResponse))]
        public byte[] Hardware { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SensorPropertyValueResponseDb> Properties { get; set; }

        [Serialize(typeof(SensorSubscriptionDetailsResponse))]
        public byte[] Subscription { get; set; }
    }
}
