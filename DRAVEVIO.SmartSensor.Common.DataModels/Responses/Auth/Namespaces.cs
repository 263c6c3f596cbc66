namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses.Auth
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses.Dtos
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Common.DataModels.Extensions
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Common.DataModels.Exceptions
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Common.DataModels.Errors
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Common.Utils.Types
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
