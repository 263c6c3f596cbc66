/*
 * Records one measurement unit per unit group for a user profile, with the group's name, the unit
 * symbol and the standard, as child rows of UserProfileDb.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserMeasurementUnitDb")]
    public class UserMeasurementUnitDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(UserProfileDb))]
        public int UserProfileId { get; set; }

        /// <summary>
        /// A plain column, not a foreign key, so it is not tied to MeasurementUnitGroupDb rows.
        /// </summary>
        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        public string MeasurementUnitSymbol { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }
    }
}
