/*
 * Stores raw time-based KPI values for an asset, one request per generated Id, with the values
 * serialized as a list.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("RawDataRequestDb")]
    public class RawDataRequestDb
    {
        /// <summary>
        /// SQLite generates this key on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public int AssetID { get; set; }

        [Serialize(typeof(List<TimeBasedKPIValueRequest>))]
        public byte[] Values { get; set; }

        public string AssetUniqueID { get; set; }
    }
}
