namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Interfaces
{
    /// <summary>
    /// Keeps this imported namespace present (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Utils.WebApi
{
    /// <summary>
    /// Keeps this imported namespace present (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
