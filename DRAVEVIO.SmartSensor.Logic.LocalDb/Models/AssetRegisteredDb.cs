/*
 * Caches one registered asset per row, keyed by AssetID, with the asset's name, its serial number
 * and the identifier of its sensor.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetRegisteredDb")]
    public class AssetRegisteredDb
    {
        [PrimaryKey]
        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string SensorIdentifier { get; set; }
    }
}
