/*
 * Maps each asset type ID to its name, one row per type keyed by AssetTypeID.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetTypeDb")]
    public class AssetTypeDb
    {
        [PrimaryKey]
        public int AssetTypeID { get; set; }

        public string AssetTypeName { get; set; }
    }
}
