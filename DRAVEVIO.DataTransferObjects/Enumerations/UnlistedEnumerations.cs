using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// StringEnumConverter writes enum members by name rather than number, so renaming a member
    /// changes the JSON.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AggregationType
    {
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum ActivationCodeState
    {
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum AdminRoles
    {
    }
}

namespace DRAVEVIO.DataTransferObjects.Validations
{
}

namespace DRAVEVIO.DataTransferObjects.PropertySet
{
}

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Inside this namespace, ValueType resolves to this enum before System.ValueType.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ValueType
    {
    }
}

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitDTO : BaseDTO
    {
    }
}
