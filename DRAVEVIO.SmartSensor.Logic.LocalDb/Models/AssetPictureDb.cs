/*
 * Keeps the picture paths of one item per row, keyed by UniqueId, with the path list held in a
 * serialized byte column and the picture kind held as an enum.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetPictureDb")]
    public class AssetPictureDb
    {
        [PrimaryKey]
        public string UniqueId { get; set; }

        [Serialize(typeof(IList<AssetPicturePath>))]
        public byte[] PicturePath { get; set; }
        
        public AssetPictureType PictureType { get; set; }
    }
}
