/*
 * Keeps one unit group per MeasurementUnitGroupID with its name and its units, which link back
 * through MeasurementUnitDb.MeasurementUnitGroupId.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementUnitGroupDb")]
    public class MeasurementUnitGroupDb
    {
        /// <summary>
        /// The caller supplies this key; it is not auto-incremented.
        /// </summary>
        [PrimaryKey]
        public int MeasurementUnitGroupID { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<MeasurementUnitDb> MeasurementUnits { get; set; }

        public string MeasurementUnitGroupName { get; set; }
    }
}
