/*
 * Keeps one property of a firmware per row, naming it by FirmwarePropertyType; the value's
 * Serialize type is object, so the column is not tied to one value type.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwarePropertyDb")]
    public class FirmwarePropertyDb
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(FirmwareDetailsDb))]
        public int FirmwareID { get; set; }

        public FirmwarePropertyType PropertyType { get; set; }

        [Serialize(typeof(object))]
        public byte[] PropertyValue { get; set; }
    }
}
