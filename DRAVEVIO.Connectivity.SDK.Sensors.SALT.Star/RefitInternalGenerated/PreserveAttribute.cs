/*
 * Marker attribute with no logic of its own. Its two flags matter only to tools that inspect it by
 * name, such as the Mono linker, which keeps marked code from being trimmed.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.RefitInternalGenerated
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum |
        AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Struct)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class PreserveAttribute : System.Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
