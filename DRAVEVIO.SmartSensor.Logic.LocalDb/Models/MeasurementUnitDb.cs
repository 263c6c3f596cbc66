/*
 * Stores one unit of a measurement unit group, with its symbol, standard and conversion rate, as a
 * child row of MeasurementUnitGroupDb.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementUnitDb")]
    public class MeasurementUnitDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(MeasurementUnitGroupDb))]
        public int MeasurementUnitGroupId { get; set; }

        public string MeasurementUnitSymbol { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }

        /// <summary>
        /// sqlite-net stores a decimal in a float column, so the rate comes back with double
        /// precision.
        /// </summary>
        public decimal MeasurementUnitConversionRate { get; set; }
    }
}
