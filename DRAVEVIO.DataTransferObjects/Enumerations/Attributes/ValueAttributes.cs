using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    /// <summary>
    /// Field targets only, so these apply to enum members and fields. Value is set once by the
    /// constructor and read back through reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>
    /// The name ends in "Atribute", so the short [DBMeasurementCode] form is not available; usages
    /// must spell the full name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DBMeasurementCodeAtribute : Attribute
    {
        public DBMeasurementCodeAtribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ADFSClaimValueAttribute : Attribute
    {
        public ADFSClaimValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class OIDClaimValueAttribute : Attribute
    {
        public OIDClaimValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
