/*
 * Records one change per row: the method, the kind and ID of the entity that changed, and a
 * parameter held as a string with its type name beside it.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("ChangeLogDb")]
    public class ChangeLogDb
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public ChangeMethod Method { get; set; }
        public EntityType Type { get; set; }
        public string EntityId { get; set; }
        public string Parameter { get; set; }
        public string ParameterType { get; set; }
    }
}
