#pragma warning disable 1591

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.RefitInternalGenerated
{
    using global::System;
    using global::System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Has no logic of its own. Only its name and two flags matter, to tooling that decides which
    /// members to keep.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute
    {
        //
        // Summary:
        //     Flag indicating if subclasses are also affected.
        public bool AllMembers;

        //
        // Summary:
        //     Flag indicating if the attribute must be kept at runtime.
        public bool Conditional;
    }
}
#pragma warning restore 1591
