/*
 * Marks a property for byte-array serialization during mapping and carries the type its bytes
 * deserialize into.
 */
using System;
namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializeAttribute : Attribute
    {
        public SerializeAttribute(Type type)
        {
            Type = type;
        }
        public Type Type { get; }
    }
}
