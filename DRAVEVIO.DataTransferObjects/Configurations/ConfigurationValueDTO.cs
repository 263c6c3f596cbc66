using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Configurations
{
    /// <summary>
    /// value is declared as object, so its type is not enforced at compile time; a wrong cast fails
    /// at runtime.
    /// </summary>
    public class ConfigurationValueDTO : BaseDTO
    {
        /// <summary>
        /// Represents the Key and data type information about the value.
        /// </summary>
        public AppConfigKey type { get; set; }
        /// <summary>
        /// Value must be able to cast into actual DataType given in type.
        /// </summary>
        public object value { get; set; }
    }
}
