namespace DRAVEVIO.SmartSensor.Common.Logging
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Common.Network.Misc
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.DataProviders.Exceptions
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Enums
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Services
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Infrastructure.Entity
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.AddFeature
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteSensorConfig
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.SensorProperties
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Extensions
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Helpers
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Localize
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Model.ScreenBasics
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.OperationData
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Options
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Resources
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.RestClients.Requests
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Sensors.Manager
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Views
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.PlatformContracts
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}

namespace WELLATO.XForms.Controls.Popups
{
    /// <summary>
    /// Keeps this namespace, imported by the screens, present (it holds no type of its own).
    /// </summary>
    internal static class ScreensNamespaceMarker
    {
    }
}
