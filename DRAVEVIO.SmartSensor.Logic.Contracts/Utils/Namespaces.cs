namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Localization
{
    /// <summary>
    /// Has no members; it only keeps the Localization namespace present.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Services
{
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Enums
{
}

namespace DRAVEVIO.SmartSensor.Logic.Contracts.DataProviders.Exceptions
{
}
