/*
 * Holds one set of trend values taken at MeasurementCreatedOn as a child row of a
 * MeasurementDataDb, with the values serialized as a list of measurement data fields.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementTrendDataDb")]
    public class MeasurementTrendDataDb
    {
        [PrimaryKey]
        public string UniqueID { get; set; }

        /// <summary>
        /// String key that matches the parent's UniqueID.
        /// </summary>
        [ForeignKey(typeof(MeasurementDataDb))]
        public string MeasurementDataUniqueId { get; set; }

        public DateTime MeasurementCreatedOn { get; set; }

        [Serialize(typeof(List<MeasurementDataField>))]
        public byte[] TrendValues { get; set; }
    }
}
