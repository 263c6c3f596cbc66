/*
 * Stores one measurement record per UniqueID for an asset, with the firmware and app versions, and
 * keeps its trend records in MeasurementTrendDataDb rows.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementDataDb")]
    public class MeasurementDataDb
    {
        [PrimaryKey]
        public string UniqueID { get; set; }

        public int AssetID { get; set; }

        public string AssetUniqueID { get; set; }

        public DateTime MeasurementTakenOn { get; set; }

        public string FirmwareVersion { get; set; }

        public string ApplicationVersion { get; set; }

        /// <summary>
        /// These children match on MeasurementTrendDataDb.MeasurementDataUniqueId and are cascaded
        /// by recursive calls.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<MeasurementTrendDataDb> TrendData { get; set; }
    }
}
