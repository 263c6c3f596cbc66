namespace DRAVEVIO.Connectivity.SDK.Core.Command.Models
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Command.Flow
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Attributes
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Models.Base
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Entities
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Events
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Internals
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Platform
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Helpers
{
    /// <summary>
    /// Keeps this imported namespace present in the assembly (it holds no type of its own).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

