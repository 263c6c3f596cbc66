/*
 * Property-level attribute that stores an integer sequence number, set through its constructor and
 * exposed through a settable property.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SensorTemplateSequenceNumber : Attribute
    {
        public SensorTemplateSequenceNumber(int number)
        {
            SequenceNumber = number;
        }
        public int SequenceNumber { get; set; }
    }
}
