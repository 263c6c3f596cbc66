/*
 * Stores one asset group per row in the AssetGroupDb table, keyed by AssetGroupID, with copies of
 * its parent group's and organization's IDs and names.
 */
using DRAVEVIO.SmartSensor.Common;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetGroupDb")]
    public class AssetGroupDb
    {
        /// <summary>
        /// The caller supplies this key; SQLite does not generate it, so storing the same ID again
        /// needs a replace rather than an insert.
        /// </summary>
        [PrimaryKey]
        public int AssetGroupID { get; set; }

        public string AssetGroupName { get; set; }

        public int AssetCount { get; set; }

        public int AssetGroupParentID { get; set; }

        public string AssetGroupParentName { get; set; }

        public int OrganizationID { get; set; }

        public string OrganizationName { get; set; }

        public bool IsPrivateOrgarnization { get; set; }
    }
}
