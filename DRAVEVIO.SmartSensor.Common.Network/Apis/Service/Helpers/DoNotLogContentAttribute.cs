using System;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Service.Helpers
{
    /// <summary>
    /// Marks api methods whose request/response content (credentials, firmware files) must not be logged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DoNotLogContentAttribute : Attribute
    {
    }
}
