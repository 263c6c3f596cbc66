/*
 * Holds a user profile: a generated Id, per-group measurement units as cascaded child rows, a
 * picture-size flag, and the language and broadcast messages serialized into byte columns.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserProfileDb")]
    public class UserProfileDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// These children match on UserMeasurementUnitDb.UserProfileId.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<UserMeasurementUnitDb> UserMeasurementUnits { get; set; }

        [Serialize(typeof(UserLanguageResponse))]
        public byte[] UserLanguage { get; set; }

        public bool UseReducedSizeForPictures { get; set; }

        [Serialize(typeof(List<BroadcastMessageResponse>))]
        public byte[] BroadcastMessages { get; set; }
    }
}
